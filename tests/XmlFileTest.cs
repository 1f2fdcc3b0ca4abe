/*
 * Writes a small public class to an XML file with FileAndClassUtils, reads it back field by field,
 * then checks that reading a missing file gives null.
 */
using System.IO;
using Assets.Scripts.Utils;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class XmlFileTest
    {
        public class LevelInfo
        {
            public string Name;
            public int Columns;
            public Vector3 Start;
        }

        [Fact]
        public void WrittenObjectReadsBackAndMissingFileGivesDefault()
        {
            TestGame.Start("LevelOne");
            const string file = "xml-file-test.xml";
            try
            {
                FileAndClassUtils.SerializeToXML(new LevelInfo { Name = "prison", Columns = 40, Start = new Vector3(3, 4, 0) }, file);

                var read = FileAndClassUtils.DeserializeFromXML<LevelInfo>(file);

                Assert.Equal("prison", read.Name);
                Assert.Equal(40, read.Columns);
                Assert.Equal(new Vector3(3, 4, 0), read.Start);
            }
            finally
            {
                // The helper writes under Application.dataPath; the finally block removes the file
                // even when an assertion fails.
                File.Delete(Path.Combine(Application.dataPath, file));
            }
            // With the file deleted, reading returns null instead of throwing.
            Assert.Null(FileAndClassUtils.DeserializeFromXML<LevelInfo>(file));
        }
    }
}
