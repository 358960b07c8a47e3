/*
 * Tests the entity base's key and tag lookups on user_info and feedback rows, and the change
 * notices raised by the user_info and jlck_info setters. Each test builds its own entity, so no
 * state is shared between them.
 */
using System;
using System.Collections.Generic;
using Entities;
using Xunit;

namespace Entities.Tests
{
    public class ParentClassTests
    {
        [Fact]
        public void KeyLookupFindsThePropertyTaggedKey()
        {
            var user = new user_info { User_ID = "u-001", User_Name = "Li" };

            Assert.Equal("User_ID", user.GetPrimaryKeyName());
            Assert.Equal("u-001", user.GetPrimaryKeyValue());
            // GetValue("Key") returns the value of the property tagged Key, so it gives the same
            // "u-001" as GetPrimaryKeyValue.
            Assert.Equal("u-001", user.GetValue("Key"));
        }

        [Fact]
        public void TagLookupOnAnUnsetValueGivesNull()
        {
            var user = new user_info { User_Name = "Li" };

            // User_ID is never set, so the tagged lookup returns null instead of throwing.
            Assert.Null(user.GetValue("Key"));
        }

        [Fact]
        public void SetPrimaryKeyValueWritesTheKeyAndNotifies()
        {
            var user = new user_info();
            var changed = new List<string>();
            user.PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            // Going through the base still raises PropertyChanged under the key property's own
            // name; Contains is used because other names may be raised too.
            user.SetPrimaryKeyValue("u-002");

            Assert.Equal("u-002", user.User_ID);
            Assert.Contains("User_ID", changed);
        }

        [Fact]
        public void RowWithoutKeyHasNoKeyName()
        {
            var row = new feedback();

            Assert.Null(row.GetPrimaryKeyName());
            // no property is marked as key: the value lookup is refused for the missing key name
            Assert.Throws<ArgumentNullException>(() => row.GetPrimaryKeyValue());
        }

        [Fact]
        public void ExportVerificationRowNotifiesUnderItsPropertyNames()
        {
            var row = new Entities.SC.PIMVerificationEntities.jlck_info();
            var changed = new List<string>();
            row.PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            row.DeclarationMonth = "202403";
            row.ReportQuantity = 12m;
            row.CustomsCode = "5300";

            // The list must match exactly: one notice per assignment, in setter order, so three
            // sets give three names.
            Assert.Equal(new[] { "DeclarationMonth", "ReportQuantity", "CustomsCode" }, changed);
        }
    }
}
