/*
 * Checks GetDefultLjdate: a blank date becomes the declaration month as yyyy-MM, and a given date
 * is returned as it is.
 */
using System;
using ETRIMP_BusinessLogic;
using Xunit;

namespace ETRIMP_BusinessLogic.Tests
{
    // Default export date of the add/update forms (AddUpdBaseBizLogic.GetDefultLjdate).
    public class AddUpdBaseBizLogicTests
    {
        [Fact]
        public void MissingDateDefaultsToTheDeclarationMonth()
        {
            var logic = new AddUpdBaseBizLogic();
            // 201105 becomes 2011-05, and whitespace counts as blank.
            Assert.Equal("2011-05", logic.GetDefultLjdate("", "201105"));
            Assert.Equal("2011-05", logic.GetDefultLjdate("   ", "201105"));
            Assert.Equal("2020-03-04", logic.GetDefultLjdate("2020-03-04", "201105"));
        }

        [Fact]
        public void UnreadableMonthFallsBackToJanuaryOfThisYear()
        {
            var logic = new AddUpdBaseBizLogic();
            // Month 00 and non-numeric text both give January of the current year, so the
            // expectation is built from DateTime.Now.
            Assert.Equal(DateTime.Now.ToString("yyyy-01"), logic.GetDefultLjdate("", "201100"));
            Assert.Equal(DateTime.Now.ToString("yyyy-01"), logic.GetDefultLjdate("", "abc"));
        }
    }
}
