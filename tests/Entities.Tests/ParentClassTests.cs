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
            Assert.Equal("u-001", user.GetValue("Key"));
        }

        [Fact]
        public void SetPrimaryKeyValueWritesTheKeyAndNotifies()
        {
            var user = new user_info();
            var changed = new List<string>();
            user.PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            user.SetPrimaryKeyValue("u-002");

            Assert.Equal("u-002", user.User_ID);
            Assert.Contains("User_ID", changed);
        }

        [Fact]
        public void KeyLookupWorksOnPlatformRows()
        {
            var row = new Entities.PlatFormEntities.SC.cksh2_info { cksh_ID = "c-9" };

            Assert.Equal("cksh_ID", row.GetPrimaryKeyName());
            Assert.Equal("c-9", row.GetPrimaryKeyValue());
        }

        [Fact]
        public void RowWithoutKeyHasNoKeyName()
        {
            var row = new feedback();

            Assert.Null(row.GetPrimaryKeyName());
            Assert.ThrowsAny<Exception>(() => row.GetPrimaryKeyValue());
        }

        [Fact]
        public void SelectedNotifiesOnEverySet()
        {
            var user = new user_info();
            var changed = new List<string>();
            user.PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            user.Selected = true;
            user.Selected = true;

            Assert.True(user.Selected);
            Assert.Equal(new[] { "Selected", "Selected" }, changed);
        }
    }
}
