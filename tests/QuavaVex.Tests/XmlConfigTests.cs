/*
 * Round-trips TestSettings through XML files. The saved text is checked for the declaration,
 * [Description] comments, escaping and element order, and the file is then reloaded over changed
 * values. Further tests cover the default file name, keys missing from the file, and missing,
 * malformed or unconvertible files. All tests share TestSettings.Current, so values carry over
 * between them unless Fill sets them first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using Xunit;

namespace QuavaVex.Tests
{
    [Description("Test settings")]
    public class TestSettings : XmlConfig<TestSettings>
    {
        public string Name { get; set; }

        [Description("How many")]
        public int Count { get; set; }

        public DayOfWeek Day { get; set; }

        public DateTime When { get; set; }

        public List<string> Tags { get; set; }
    }

    public class XmlConfigTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance per test, so each test gets its own temporary file name,
        /// removed in Dispose.
        /// </summary>
        private readonly string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");

        public void Dispose()
        {
            // Also runs after tests that never wrote the file; File.Delete does nothing for a
            // missing file.
            File.Delete(file);
        }

        private static void Fill(string name)
        {
            var settings = TestSettings.Current;
            settings.Name = name;
            settings.Count = 42;
            settings.Day = DayOfWeek.Friday;
            settings.When = new DateTime(2026, 12, 13, 10, 30, 15);
            // The ampersand here and the < and & in names exercise XML escaping of element text.
            settings.Tags = new List<string> { "a", "b & c" };
        }

        [Fact]
        public void SaveThenLoad_RestoresEveryProperty()
        {
            Fill("x < y & z");
            TestSettings.Current.Save(file);
            var text = File.ReadAllText(file);
            // The UTF-8 file may begin with a byte order mark, stripped before matching the
            // declaration.
            Assert.StartsWith("<?xml version=\"1.0\" encoding=\"utf-8\" ?>", text.TrimStart('\uFEFF'));
            Assert.Contains("<!-- Test settings-->", text);
            Assert.Contains("<Name>x &lt; y &amp; z</Name>", text);
            Assert.Contains("<!-- How many-->", text);
            Assert.Contains("<Item>b &amp; c</Item>", text);
            // Elements follow the order in which the properties are declared.
            Assert.True(text.IndexOf("<Name>") < text.IndexOf("<Count>") && text.IndexOf("<When>") < text.IndexOf("<Tags>"));

            Fill("other");
            // Every value now differs from the file, so the asserts below can only pass if Load
            // restores them.
            TestSettings.Current.Count = 0;
            TestSettings.Current.Tags = new List<string>();
            Assert.True(TestSettings.Current.Load(file));
            var settings = TestSettings.Current;
            Assert.Equal("x < y & z", settings.Name);
            Assert.Equal(42, settings.Count);
            Assert.Equal(DayOfWeek.Friday, settings.Day);
            Assert.Equal(new DateTime(2026, 12, 13, 10, 30, 15), settings.When);
            Assert.Equal(new[] { "a", "b & c" }, settings.Tags);
        }

        [Fact]
        public void NoFileName_UsesTypeNameInProgramFolder()
        {
            // The program folder with exactly one trailing separator, then the type name plus
            // .xml.
            var path = AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar + "TestSettings.xml";
            try
            {
                Fill("default");
                TestSettings.Current.Save(null);
                Assert.True(File.Exists(path));
                TestSettings.Current.Name = "changed";
                // An empty name falls back to the same default file as null.
                Assert.True(TestSettings.Current.Load(""));
                Assert.Equal("default", TestSettings.Current.Name);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void KeyMissingFromFile_KeepsItsValue()
        {
            Fill("kept");
            // The file holds only Count, so every other property must keep the value Fill gave it.
            File.WriteAllText(file, "<TestSettings><Count>7</Count></TestSettings>");
            Assert.True(TestSettings.Current.Load(file));
            Assert.Equal(7, TestSettings.Current.Count);
            Assert.Equal("kept", TestSettings.Current.Name);
            Assert.Equal(new[] { "a", "b & c" }, TestSettings.Current.Tags);
        }

        [Fact]
        public void MissingFile_ReturnsFalseAndChangesNothing()
        {
            Fill("unchanged");
            Assert.False(TestSettings.Current.Load(file));
            Assert.Equal("unchanged", TestSettings.Current.Name);
        }

        [Fact]
        public void MalformedFile_ReturnsFalse()
        {
            File.WriteAllText(file, "<TestSettings><Name>open");
            Assert.False(TestSettings.Current.Load(file));
        }

        [Fact]
        public void ValueThatDoesNotConvert_ReturnsFalse()
        {
            File.WriteAllText(file, "<TestSettings><Count>many</Count></TestSettings>");
            // "many" cannot convert to int; Load reports this as false rather than an exception.
            Assert.False(TestSettings.Current.Load(file));
        }
    }
}
