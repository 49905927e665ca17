using System.IO;
using System.Windows.Forms;
using Xunit;

namespace CYBEVIO.Tests
{
	public class CollectionTests
	{
		[Fact]
		public void LanguageCollectionSurvivesAFileRoundTrip()
		{
			string file = Path.GetTempFileName();
			LanguageCollection written = new LanguageCollection();
			written.Add(new Language("English", "en-US", (int)Shortcut.CtrlE));
			written.Add(new Language("French", "fr-FR", (int)Shortcut.CtrlF));
			Assert.True(written.SerializeIntoFile(file));

			LanguageCollection read = new LanguageCollection();
			Assert.True(read.DeSerializeFromFile(file));
			Assert.Equal(2, read.Count);
			Assert.Equal("fr-FR", read[1].LanguageCulture);
			Assert.Equal((int)Shortcut.CtrlF, read[1].ShortCutValue);
			File.Delete(file);
		}
	}
}
