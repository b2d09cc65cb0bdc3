using Xunit;
using UnityEngine;

namespace Game.Tests
{
    public class TableTests
    {
        [Fact]
        public void FileReaderParsesTheCrlfTablesFromResources()
        {
            TestGame.Fresh();
            FileReader reader = new GameObject("FileReader").AddComponent<FileReader>();
            FileData claudia = reader.GetFileDataByNameAndID("CharacterInfo", 1);
            Assert.Equal(1, claudia.GetID());
            Assert.Equal("Claudia", claudia.GetString(1));
            Assert.Equal(11, reader.GetFileAllDataByName("MapData").GetFileDataDic().Count);
            Assert.Null(reader.GetFileAllDataByName("NoSuchTable"));
        }
    }
}
