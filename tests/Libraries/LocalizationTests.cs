/*
 * Checks that LanguageManager.Init, given either the enum or its code, sets the thread's UI and
 * formatting cultures and CurrentLanguage. It also checks that TestLanguageChange reports false
 * for the current language and true for another one.
 */
using System.Threading;
using Dalbetec.Localization;
using Xunit;

namespace Security.Tests.Libraries
{
    public class LocalizationTests
    {
        [Fact]
        public void InitSwitchesTheThreadCultureAndCurrentLanguageFollows()
        {
            LanguageManager.Init(Language.ENG);
            Assert.Equal("en-US", Thread.CurrentThread.CurrentUICulture.Name);
            Assert.Equal(Language.ENG, LanguageManager.CurrentLanguage);
            Assert.False(LanguageManager.TestLanguageChange("ENG"));
            LanguageManager.Init("HUN");
            Assert.Equal("hu-HU", Thread.CurrentThread.CurrentCulture.Name);
            Assert.Equal(Language.HUN, LanguageManager.CurrentLanguage);
            Assert.True(LanguageManager.TestLanguageChange(Language.ENG));
        }
    }
}
