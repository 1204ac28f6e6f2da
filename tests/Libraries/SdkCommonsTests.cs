/*
 * Covers shared helpers. EnumHelper maps enum members to and from their description attributes:
 * culture names for Language, member names for SizePrefix. StringUtils splits and rebuilds
 * distinguished names with backslash escapes and derives a base URI or a scheme from a path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalbetec.IO;
using Dalbetec.Localization;
using Dalbetec.Sdk.Commons;
using Xunit;

namespace Security.Tests.Libraries
{
    public class SdkCommonsTests
    {
        [Fact]
        public void EnumHelperReadsAndMatchesDescriptions()
        {
            Assert.Equal("hu-HU", EnumHelper.GetDescriptionAttribute(Language.HUN));
            Assert.Equal("en-US", Language.ENG.ToFriendlyString());
            Assert.Equal("Kilo", SizePrefix.Kilo.ToFriendlyString());
            Assert.Equal(Language.ENG, EnumHelper.GetValueFromDescription<Language>("en-US"));
            Assert.Equal(SizePrefix.Mega, EnumHelper.GetValueFromDescription<SizePrefix>("Mega"));
            // Lookup goes by description, not by member name, so "ENG" matches nothing and throws
            // ArgumentException.
            Assert.Throws<ArgumentException>(() => EnumHelper.GetValueFromDescription<Language>("ENG"));
            Assert.Equal(new[] { Language.HUN, Language.ENG }, EnumHelper.GetEnumList<Language>().ToArray());
            // A type argument that is not an enum is refused with InvalidOperationException.
            Assert.Throws<InvalidOperationException>(() => EnumHelper.GetEnumList<int>());
        }

        [Fact]
        public void DistinguishedNamesSplitAndJoinWithEscapes()
        {
            // After C# unescaping, the CN value holds an escaped comma and an escaped equals sign,
            // and O ends in an escaped backslash. TokenizeDN removes the escapes, and MakeDN
            // restores the exact input, including key order.
            Dictionary<string, string> dn = StringUtils.TokenizeDN("CN=Doe\\, J\\=1,O=Org\\\\");
            Assert.Equal("Doe, J=1", dn["CN"]);
            Assert.Equal("Org\\", dn["O"]);
            Assert.Equal("CN=Doe\\, J\\=1,O=Org\\\\", StringUtils.MakeDN(dn));
        }

        [Fact]
        public void BaseUriIsTheFolderOfThePath()
        {
            Assert.Equal("file:///tmp/d/", StringUtils.GetBaseURIFromPath("/tmp/d/x.es3"));
            Assert.Equal("http://h/a/", StringUtils.GetBaseURIFromPath("http://h/a/b.xml"));
            Assert.Equal("http://h/a/", StringUtils.GetBaseURIFromPath("http://h/a/"));
            Assert.Equal("", StringUtils.GetBaseURIFromPath(""));
            Assert.Equal("https://", StringUtils.GetScheme("https://h/x"));
        }
    }
}
