/*
 * Checks how the program's start argument is judged and read. CheckGlobleParamWpf gets the raw
 * argument array and accepts it only when it carries GlobalSystemParam.CheckMark. CheckGlobleParam
 * splits the semicolon string and writes its fields into the static GlobalSystemParam. Because
 * these are shared statics, the class sits in the "GlobalSystemParam" xUnit collection, so it
 * never runs alongside other classes in that collection.
 */
using System;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using Xunit;

namespace ETRIMP_BusinessLogic.Tests
{
    // The start-argument checks every program runs first (SystemInfo.CheckGlobleParamWpf / CheckGlobleParam).
    [Collection("GlobalSystemParam")]
    public class StartArgumentTests
    {
        /// <summary>
        /// Builds a twenty-field start string with only the first field varied, so each check can
        /// change one field and keep the rest valid.
        /// </summary>
        private static string StartString(string mark)
        {
            // 0 mark/company, 1 name, 2-3 registration numbers, 4-16 paths, flags, version, pages, 19 skin
            return string.Join(";", new[] { mark, "Test Co", "null", "91330000TEST", "/tmp/app", "/tmp/export", "user", "null",
                "http://127.0.0.1/", "false", "true", "/tmp/dl", "file.zip", "Manufacturing", "1.0.0", "/update", "false", "", "", "blue" });
        }

        [Fact]
        public void WellFormedStartStringWithTheMarkIsAccepted()
        {
            // Wraps the string in a one-element array, as the program receives its start
            // arguments.
            Assert.True(new SystemInfo().CheckGlobleParamWpf(new[] { StartString(GlobalSystemParam.CheckMark) }));
        }

        [Fact]
        public void WrongMarkIsRefused()
        {
            Assert.False(new SystemInfo().CheckGlobleParamWpf(new[] { StartString("X") }));
            // A bare "X" fails as well, so neither a wrong mark nor a missing field list gets
            // through.
            Assert.False(new SystemInfo().CheckGlobleParamWpf(new[] { "X" }));
        }

        [Fact]
        public void FullStartStringSetsTheGlobals()
        {
            // Any first field is accepted here, since CheckGlobleParam itself does not compare it
            // to CheckMark; it becomes Cpcode.
            Assert.True(new SystemInfo().CheckGlobleParam(StartString("C001")));
            Assert.Equal("C001", GlobalSystemParam.Cpcode);
            Assert.Equal("91330000TEST", GlobalSystemParam.ShxyNo);
            // Field 13, "Manufacturing", is parsed into the DeclareSystemType enum.
            Assert.Equal(CommonEnum.DeclareSystemType.Manufacturing, GlobalSystemParam.CurrentSBVersionType);
            Assert.Equal("blue", GlobalSystemParam.SystmeConfig.SkinStyle);
        }

        [Fact]
        public void ShortOrMalformedStartStringIsRefusedAndEmptyThrows()
        {
            // Three fields are too few for the layout, so the call refuses rather than throws.
            Assert.False(new SystemInfo().CheckGlobleParam("C001;Test Co;null"));
            // Field 9 becomes "maybe", which is not a boolean, so an otherwise full string is
            // refused.
            Assert.False(new SystemInfo().CheckGlobleParam(StartString("C001").Replace(";false;true;", ";maybe;true;")));
            // Assert.Throws matches the exact type, so an empty string must raise a plain
            // Exception and not a subclass.
            Assert.Throws<Exception>(() => new SystemInfo().CheckGlobleParam(""));
        }
    }
}
