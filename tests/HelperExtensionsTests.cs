/*
 * Unit tests that pin down the string, date-pattern, Unix-time and collection helpers of
 * Talvotec.Helper.Extensions with fixed inputs and expected outputs. These classes are not in the
 * App collection, so they need neither the Backend nor the started App and share no state with the
 * other tests.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Talvotec.Helper.Extensions;
using Xunit;

namespace Talvotec.Tests
{
    public class StringExtensionsTests
    {
        [Fact]
        public void Slugify_MakesAnAsciiSlug()
        {
            // Accents fall back to their base letters, letters are lowered, each run of spaces or
            // punctuation becomes one hyphen and the ends are trimmed, so "  Café   Noël in
            // Zürich! " gives cafe-noel-in-zurich.
            Assert.Equal("cafe-noel-in-zurich", "  Café   Noël in Zürich! ".Slugify());
        }

        [Fact]
        public void ToHtmlId_PrefixesWhatDoesNotStartWithALetterAndKeepsIdCharacters()
        {
            // A text that starts with a digit gets the p- prefix, and spaces become hyphens while
            // colon, underscore and dot stay: "3d view: a_b.c" turns into p-3d-view:-a_b.c.
            Assert.Equal("p-3d-view:-a_b.c", "3d view: a_b.c".ToHtmlId());
            // Ü is folded to u and lowered, and the result then starts with a letter, so no prefix
            // is added.
            Assert.Equal("uber-view", "Über view".ToHtmlId());
            // The empty string gets the prefix too, so an empty input still yields a non-empty id.
            Assert.Equal("p-", "".ToHtmlId());
        }

        [Fact]
        public void NthIndexOf_FindsTheNthMatchOrMinusOne()
        {
            // The count starts at 1: in "a-b-c-d-e" the hyphens sit at 1, 3, 5 and 7, so the
            // fourth is at 7.
            Assert.Equal(7, "a-b-c-d-e".NthIndexOf("-", 4));
            // Asking for a match beyond the last one gives -1 rather than an exception.
            Assert.Equal(-1, "a-b".NthIndexOf("-", 2));
            // With ignoreCase the B at index 1 already counts as the first "b", before the b at 3.
            Assert.Equal(1, "aBcb".NthIndexOf("b", 1, ignoreCase: true));
        }

        [Fact]
        public void Split_CutsAtTheNthSeparatorOrGivesTwoEmptyParts()
        {
            // Only the second hyphen cuts, so the first part keeps its inner hyphen: Class-AB and
            // 1.
            Assert.Equal(new[] { "Class-AB", "1" }, StringExtensions.Split("Class-AB-1", "-", 2));
            // Without the separator the answer is two empty strings, not the whole input.
            Assert.Equal(new[] { "", "" }, StringExtensions.Split("Class", "-", 1));
            // The separator is plain text, not a pattern.
            Assert.Equal(new[] { "a.b", "c" }, StringExtensions.Split("a.b.c", ".", 2));
        }

        [Fact]
        public void EnsureTrailingSlash_AddsOneSlashOnlyWhereMissingAndRefusesNull()
        {
            Assert.Equal("http://x/", "http://x".EnsureTrailingSlash());
            Assert.Equal("http://x/", "http://x/".EnsureTrailingSlash());
            // Null is refused with ArgumentNullException instead of becoming a lone slash.
            Assert.Throws<ArgumentNullException>(() => ((string)null).EnsureTrailingSlash());
        }
    }

    public class DateExtensionsTests
    {
        [Fact]
        public void ShortMonthDayPattern_KeepsOnlyTheDayAndMonthPart()
        {
            // The invariant culture's own format object is read-only, so the test edits a clone.
            var format = (DateTimeFormatInfo)CultureInfo.InvariantCulture.DateTimeFormat.Clone();
            format.ShortDatePattern = "yyyy-MM-dd";
            // The year and the separator next to it are removed from whichever end they sit at.
            Assert.Equal("MM-dd", format.ShortMonthDayPattern());
            format.ShortDatePattern = "dd/MM/yyyy";
            Assert.Equal("dd/MM", format.ShortMonthDayPattern());
            format.ShortDatePattern = "yyyy";
            // A pattern holding nothing but a year comes back unchanged.
            Assert.Equal("yyyy", format.ShortMonthDayPattern());
        }

        [Fact]
        public void LongDateShortDayMonthPattern_AbbreviatesMonthAndWeekday()
        {
            var format = (DateTimeFormatInfo)CultureInfo.InvariantCulture.DateTimeFormat.Clone();
            format.LongDatePattern = "dddd d MMMM yyyy";
            // dddd becomes ddd and MMMM becomes MMM; the single d and yyyy stay as they are.
            Assert.Equal("ddd d MMM yyyy", format.LongDateShortDayMonthPattern());
        }

        [Fact]
        public void UnixEpoch_ConvertsLocalTimeToSecondsAndBack()
        {
            // 1,000,000,000 seconds after 1970-01-01 UTC is 2001-09-09 01:46:40 UTC; starting from
            // that UTC moment and going to local time makes the test hold in any time zone.
            var local = new DateTime(2001, 9, 9, 1, 46, 40, DateTimeKind.Utc).ToLocalTime();
            Assert.Equal(1000000000d, local.GetUnixEpoch());
            Assert.Equal(local, 1000000000d.GetDateFromUnixEpoch());
            // The converted date is of kind Local, so it compares correctly with local times.
            Assert.Equal(DateTimeKind.Local, 0d.GetDateFromUnixEpoch().Kind);
        }
    }

    public class CollectionExtensionsTests
    {
        [Fact]
        public void Split_GivesChunksOfTheSizeWithTheRestLast()
        {
            // Five items in chunks of two give sizes 2, 2 and 1; each chunk is made an array so
            // the nested sequences compare by value.
            var chunks = Enumerable.Range(1, 5).Split(2).Select(x => x.ToArray()).ToArray();
            Assert.Equal(new[] { new[] { 1, 2 }, new[] { 3, 4 }, new[] { 5 } }, chunks);
        }

        [Fact]
        public void AddMultiple_AddsEveryValueAndIgnoresNoValues()
        {
            var list = new List<string> { "a" };
            list.AddMultiple("b", "c");
            // A null params array and an empty one both leave the list as it was.
            list.AddMultiple(null);
            list.AddMultiple();
            Assert.Equal(new[] { "a", "b", "c" }, list);
        }
    }
}
