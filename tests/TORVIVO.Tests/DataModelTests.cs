/*
 * Exercises the project data layer: GCache is pointed at a fresh temporary work folder, a flat
 * data model and a structure model are initialised from the test types below, values are written
 * and saved, and then both are initialised again from the same folder so the asserts read what was
 * stored. The second test checks the decimal-amount rule on its own, with no cache involved.
 */
using System.Collections.ObjectModel;
using System.IO;
using TORVIVO.Framework;
using Xunit;

namespace TORVIVO.Tests
{
    public class TestDModel : DataModel<TestDModel>
    {
        public string 投标人 { get; set; }
        public bool 是否双信封开标 { get; set; }
    }

    public class TestGModel : StructureModel<TestGModel>
    {
        public ObservableCollection<TestNode> 编制文件 { get; set; } = new ObservableCollection<TestNode>();
    }

    public class TestNode
    {
        public string Title { get; set; }
        public g7bool 是否选中 { get; set; } = new g7bool(false);
        public TestTagList Tags { get; set; } = new TestTagList();
    }

    /// <summary>
    /// Finds a tag by its Key; after the reload the test reads a tag back through the list's
    /// indexer by that key.
    /// </summary>
    public class TestTagList : GList<Tag>
    {
        public override Tag getItem(string key) { return Find(p => p.Key == key); }
    }

    public class DataModelTests
    {
        [Fact]
        public void SolutionDataSurvivesSaveAndReload()
        {
            var dir = Path.Combine(Path.GetTempPath(), "g-datamodel-" + System.Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            // The work folder is set before both Init calls, so the models load from and save to
            // this empty folder.
            GCache.WorkDir = dir;
            GCache.Init<TestDModel>();
            GCache.InitStructure<TestGModel>();

            var changed = new System.Collections.Generic.List<string>();
            System.ComponentModel.PropertyChangedEventHandler listen = (sender, e) => changed.Add(e.PropertyName);
            DataBaseModel.PropertyChanged += listen;
            DataModel<TestDModel>.Current.WriteValue("投标人", "某建设公司");
            // The repeated identical write is the point: the assertion expects a single change
            // event, so writing an unchanged value must not raise PropertyChanged again.
            DataModel<TestDModel>.Current.WriteValue("投标人", "某建设公司");
            DataBaseModel.PropertyChanged -= listen;
            Assert.Equal(new[] { "投标人" }, changed);
            DataModel<TestDModel>.Current.WriteValue("是否双信封开标", true);
            // Written through the non-generic Current but read back through
            // DataModel<TestDModel>.Current's indexer, so both must reach the same data.
            DataModel.Current.WriteValue("保证金.金额", "1000.00");
            DataModel<TestDModel>.Current.WriteListValue("清单数据明细", new System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>> {
                new System.Collections.Generic.Dictionary<string, string> { { "编码", "010101" } } });
            var node = new TestNode { Title = "投标函", 是否选中 = true };
            node.Tags.Add(new Tag("文件", "投标函.html"));
            StructureModel<TestGModel>.Current.编制文件.Add(node);
            GCache.Save();

            // Calling Init again after Save makes every assert below read what was saved to the
            // folder.
            GCache.Init<TestDModel>();
            GCache.InitStructure<TestGModel>();
            Assert.Equal("某建设公司", DataModel<TestDModel>.Current.投标人);
            Assert.True(DataModel<TestDModel>.Current.是否双信封开标);
            Assert.Equal("1000.00", DataModel<TestDModel>.Current["保证金.金额"]);
            Assert.Equal("010101", DataModel<TestDModel>.Current.ReadListValue("清单数据明细", "[]")[0]["编码"]);
            var loaded = StructureModel<TestGModel>.Current.编制文件[0];
            Assert.Equal("投标函", loaded.Title);
            Assert.True(loaded.是否选中);
            Assert.Equal("投标函.html", loaded.Tags["文件"].Value);
            Directory.Delete(dir, true);
        }

        [Fact]
        public void AmountWithTooManyDecimalsIsRejected()
        {
            // Up to 13 integer and 2 decimal digits, no sign: 1234.50 passes with an empty
            // message, 1234.505 fails on its third decimal and -1 fails on its sign.
            var rule = new DecimalNumAttribute { IntegerPart = 13, DecimalPart = 2, Signed = false };
            Assert.Equal(string.Empty, rule.Validate("1234.50"));
            Assert.False(string.IsNullOrEmpty(rule.Validate("1234.505")));
            Assert.False(string.IsNullOrEmpty(rule.Validate("-1")));
        }
    }
}
