// Jobs 21 and 22: a curriculum of two questions run through right and wrong answers, and the XML
// trees, settings and sprite/font/texture readers on small data made here.
using System.Globalization;
using System.Text;
using UnityEngine;

namespace Game.Tests;

public class CurriculumAndReaderTests
{
	/// <summary>
	/// The curriculum holds one level with one question set of two questions, answered "4" and "9".
	/// It has one action for a right answer (cheer), one for a wrong answer (retry), and an
	/// inactivity sequence after 2 seconds (hint).
	/// </summary>
	const string CURRICULUM = "<Curriculum><Levels><Level><QuestionSets><QuestionSet><Question ca=\"4\" /><Question ca=\"9\" /></QuestionSet></QuestionSets></Level></Levels>"
		+ "<OnCAs><Actions><Action name=\"cheer\" /></Actions></OnCAs><OnWAs><Actions><Action name=\"retry\" /></Actions></OnWAs>"
		+ "<Inactivities><Inactivity time=\"2\"><Actions><Action name=\"hint\" /></Actions></Inactivity></Inactivities></Curriculum>";

	/// <summary>
	/// Ask counts how often it is asked and reads the right answer from its tag's "ca" attribute,
	/// so the test can answer without knowing which question comes first.
	/// </summary>
	public class SumQuestion : BELVONIAQuestion
	{
		public int asked;
		public string right;
		public SumQuestion(BELVONIATag pQuestionTag, BELVONIACurriculum pCurriculum) : base(pQuestionTag, pCurriculum) { }
		public override void Ask() { asked++; right = _questionTag.GetStringAttribute("ca"); }
	}

	/// <summary>
	/// Records each started action by name, each question change and the end of the curriculum in
	/// order, so a whole run can be checked as one list.
	/// </summary>
	public class Controller : BELVONIACurriculumController
	{
		public readonly List<string> events = new List<string>();
		public override void StartExecuteAction(BELVONIATag pAction) { events.Add(pAction.GetStringAttribute("name")); }
		public override void OnQuestionChanged() { events.Add("changed"); }
		public override void OnCurriculumComplete() { events.Add("complete"); }
	}

	/// <summary>
	/// Gives each test an empty temporary folder and resets the engine host on it; files written
	/// there are then found by name through Resources.Load.
	/// </summary>
	static string Resources()
	{
		string folder = Directory.CreateTempSubdirectory("bowling-readers").FullName;
		EngineHost.Reset(folder, folder);
		return folder;
	}

	[Fact]
	public void CurriculumRunsTwoQuestionsThroughWrongAndRightAnswers()
	{
		Resources();
		Controller controller = new GameObject("curriculum").AddComponent<Controller>();
		controller.curriculumXMLText = CURRICULUM;
		BELVONIACurriculum curriculum = new BELVONIACurriculum(controller);
		// After these two fills the run holds two questions, as the later asserts show; the calls
		// differ only in their third argument.
		curriculum.FillWithQuestionsSetAndType(1, typeof(SumQuestion), 1, 1);
		curriculum.FillWithQuestionsSetAndType(1, typeof(SumQuestion), 2, 1);
		curriculum.Start();
		SumQuestion first = (SumQuestion)curriculum.CurrentQuestion;
		Assert.Equal(1, first.asked);

		// No answer for two seconds plays the inactivity sequence; each action here ends at once.
		EngineHost.RunSeconds(2.5f);
		curriculum.Update();
		Assert.Equal(new[] { "hint" }, controller.events);
		// Ends the hint action; each step below is likewise followed by OnActionComplete so the
		// run can go on.
		curriculum.OnActionComplete();

		string right = first.right;
		// "7" is neither answer, so the call gives false and runs retry; one wrong answer is
		// counted and the same question stays current.
		Assert.False(curriculum.CheckForCA("7"));
		curriculum.OnActionComplete();
		Assert.Equal(1, curriculum.CurrentWA);
		Assert.Same(first, curriculum.CurrentQuestion);

		// A right answer runs cheer and then changed; the second question is asked once and both
		// counters start again at 0.
		Assert.True(curriculum.CheckForCA(right));
		curriculum.OnActionComplete();
		SumQuestion second = (SumQuestion)curriculum.CurrentQuestion;
		Assert.NotSame(first, second);
		Assert.Equal(1, second.asked);
		Assert.Equal(0, curriculum.CurrentCA + curriculum.CurrentWA);

		// Answers with whichever of "4" and "9" the first question did not have, so the test holds
		// whatever the order of the two.
		Assert.True(curriculum.CheckForCA(right == "4" ? "9" : "4"));
		curriculum.OnActionComplete();
		// With no question left, the last right answer runs complete in place of changed.
		Assert.Equal(new[] { "hint", "retry", "cheer", "changed", "cheer", "complete" }, controller.events);
	}

	[Fact]
	public void XmlTreesAndSettingsSaveAndReload()
	{
		string folder = Resources();
		F2UXML xml = new F2UXML("<Root a=\"3\" on=\"True\" v=\"1,2\"><!-- items --><Item n=\"x\" /><Item n=\"y\" /><Leaf><![CDATA[hi]]></Leaf></Root>");
		F2UTag root = xml.Children["Root"];
		Assert.Equal(3, root.GetIntAttribute("a"));
		Assert.True(root.GetBoolAttribute("on"));
		// "v" gives only two numbers, so z comes from the default: (1, 2) plus 5.
		Assert.Equal(new Vector3(1, 2, 5), root.GetVectorAttribute("v", new Vector3(0, 0, 5)));
		Assert.Equal("hi", root.Children["Leaf"].Text);
		Assert.Equal(new[] { "x", "y" }, root.ChildrenList["Item"].Select(t => t.GetStringAttribute("n")));
		// Children is keyed by tag name, so the two Items count once beside Leaf, and the comment
		// is no child; ChildrenList keeps both Items in order.
		Assert.Equal(2, root.Children.Count);
		// A second Leaf takes the place of the first under Children["Leaf"], as the reload below
		// reads "bye".
		root.AddChild(new F2UTag("Leaf", "bye"));
		CultureInfo culture = CultureInfo.CurrentCulture;
		try
		{
			// Under de-DE, 1.5 formats as "1,5", the same sign that separates a vector's parts;
			// the round trips below check that 1.5 survives in both XML classes.
			CultureInfo.CurrentCulture = new CultureInfo("de-DE");	// decimal comma
			root.SetVectorAttribute("p", new Vector3(1.5f, 2, 0));
			root.SetColorAttribute("c", new Color(0.25f, 1, 0, 0.5f));
			F2UTag copy = new F2UXML(xml.GetXMLString()).Children["Root"];
			Assert.Equal(new Vector3(1.5f, 2, 0), copy.GetVectorAttribute("p", Vector3.zero));
			Assert.Equal(new Color(0.25f, 1, 0, 0.5f), copy.GetColorAttribute("c", Color.black));
			FPLXML vector = new FPLXML("<V />");
			vector.Children["V"].SetVectorAttribute("p", new Vector3(1.5f, 2, 0));
			Assert.Equal(new Vector3(1.5f, 2, 0), new FPLXML(vector.GetStringXML()).Children["V"].GetVectorAttribute("p", Vector3.zero));
		}
		finally { CultureInfo.CurrentCulture = culture; }
		string file = Path.Combine(folder, "tree.xml");
		xml.SaveToFile(file);
		F2UXML reloaded = new F2UXML();
		reloaded.LoadFromFile(file);
		F2UTag root2 = reloaded.Children["Root"];
		// Every attribute survives the file, p and c set under de-DE among them.
		Assert.Equal(root.Attributes, root2.Attributes);
		Assert.Equal("bye", root2.Children["Leaf"].Text);
		Assert.Equal(new[] { "x", "y" }, root2.ChildrenList["Item"].Select(t => t.GetStringAttribute("n")));

		FPLXML fpl = new FPLXML("<Root on=\"True\"><!-- two --><Item /><Item /></Root>");
		// Unlike F2UXML above, FPLXML is expected to read "True" as false.
		Assert.False(fpl.Children["Root"].GetBoolAttribute("on"));
		Assert.Equal(string.Empty, fpl.Children["Root"].GetStringAttribute("missing"));
		fpl.SavePreferences("tree");
		FPLXML fromPrefs = new FPLXML();
		fromPrefs.LoadFromPreferences("tree");
		Assert.Equal(2, fromPrefs.Children["Root"].ChildrenList["Item"].Count);
		// The reload keeps both Items but drops the comment.
		Assert.Equal("<Root on=\"True\"><Item /><Item /></Root>", fromPrefs.GetStringXML());

		// Settings come from Resources until set; a set value is kept (PlayerPrefs or a file) until reset.
		File.WriteAllText(Path.Combine(folder, "TestSettings.xml"), "<Settings><General><Speed value=\"2\" /></General></Settings>");
		// One pass keeps set values in PlayerPrefs, the other in test_settings.xml in the folder;
		// both start from the default Speed of 2.
		foreach (bool inPrefs in new[] { true, false })
		{
			Assert.Equal(2, new Settings(inPrefs).GetIntSetting("General", "Speed"));
			new Settings(inPrefs).SetIntSetting("General", "Speed", 7);
			Settings saved = new Settings(inPrefs);
			Assert.Equal(7, saved.GetIntSetting("General", "Speed"));
			// Only the chosen store is written: the PlayerPrefs key in one pass, the file in the
			// other.
			Assert.Equal(inPrefs, PlayerPrefs.HasKey("test_settings"));
			Assert.Equal(!inPrefs, File.Exists(Path.Combine(folder, "test_settings.xml")));
			// ResetDefaults has to clear the stored value, since the next Settings and the second
			// pass both read 2 again.
			saved.ResetDefaults();
			Assert.Equal(2, saved.GetIntSetting("General", "Speed"));
			Assert.Equal(2, new Settings(inPrefs).GetIntSetting("General", "Speed"));
		}
	}

	class Settings : F2UXMLSettings
	{
		/// <summary>
		/// "TestSettings" names the defaults file written into the folder, and "test_settings"
		/// names the key or file that holds set values.
		/// </summary>
		public Settings(bool inPrefs) : base("TestSettings", "test_settings", inPrefs) { }
	}

	[Fact]
	public void SpriteFontAndTextureReadersParseTheirData()
	{
		string folder = Resources();
		// Both names map to one material on a 64×32 texture, so the texture, font and animated
		// sprite can all be checked against it.
		Material material = new Material(Shader.Find("Diffuse")) { mainTexture = new Texture2D(64, 32) };
		EngineHost.RegisterResource("materials/atlas", material);
		EngineHost.RegisterResource("materials/font", material);

		// Texture: version, "FPT", size, material name, frames.
		File.WriteAllBytes(Path.Combine(folder, "atlas.bytes"), Binary(w =>
		{
			// BinaryWriter writes each int as four bytes and each string with its length in front;
			// "atlas" is the material name registered above, and 2 frames of four floats follow.
			w.Write((byte)1); w.Write(Encoding.ASCII.GetBytes("FPT")); w.Write(64); w.Write("atlas"); w.Write(2);
			foreach (float f in new float[] { 0, 0, 32, 32, 32, 0, 16, 8 }) w.Write(f);
		}));
		BELVONIATexture texture = BELVONIATextureReader.ReadTexture((TextAsset)UnityEngine.Resources.Load("atlas"));
		Assert.Same(material, texture.material);
		// Frame 1 is the second group of four floats: x 32, y 0, width 16, height 8.
		Assert.Equal(new Rect(32, 0, 16, 8), texture.sprites[1].textureRect);

		// Font: BMFont text.
		File.WriteAllText(Path.Combine(folder, "font.fnt"), "info face=x size=32\ncommon lineHeight=32 base=26 scaleW=256 scaleH=128 pages=1\n"
			+ "char id=65   x=16 y=32 width=16 height=20 xoffset=1 yoffset=2 xadvance=18\nchar id=32 x=0 y=0 width=0 height=0 xoffset=0 yoffset=0 xadvance=8\nkerning first=65 second=86 amount=-2\n");
		BELVONIAFont font = BELVONIAFontReader.LoadFont((TextAsset)UnityEngine.Resources.Load("font"));
		// Each pixel value is expected scaled by this factor: line height 32 becomes 32 × 2/640.
		float scale = 2f / 640;
		Assert.Equal(32 * scale, font.lineHeight, 5);
		Assert.Equal(18 * scale, font.chars['A'].advance, 5);
		// x 16 over scaleW 256 gives 0.0625; y 32 over scaleH 128 is flipped, 1 − 0.25 = 0.75.
		Assert.Equal(new Vector3(16f / 256, 1 - 32f / 128, 0), font.chars['A'].uv0);
		// No char line gives B, so its entry is expected to have advance 0.
		Assert.Equal(0, font.chars['B'].advance);
		Assert.Equal(-2 * scale, font.kerning[0].amount, 5);

		// A text in that font, centred in a box 64 px wide: clamped, it stops at the box's edge; wrapped, its lines stay centred,
		// and a word too long for any break overflows without moving the line breaks before it.
		BELVONIASprite box = new GameObject("box").AddComponent<BELVONIASprite>();
		box.Texture = texture;
		box.transform.localScale = new Vector3(2, 1, 1);
		BELVONIAText label = new GameObject("label").AddComponent<BELVONIAText>();
		label.containerSprite = box;
		label.Font = font;
		label.Init("AAAAA", TextAnchor.MiddleCenter, false, Vector3.zero, Vector3.one, Vector3.zero, Color.white, false, Color.white);
		Mesh mesh = label.GetComponent<MeshFilter>().sharedMesh;
		// Five glyphs at four vertices each make 20 vertices; clamped, the last 12 triangle
		// indices, six for each of the last two glyphs, stay 0, so those two draw nothing.
		Assert.Equal(20, mesh.vertices.Length);
		Assert.Equal(new int[12], mesh.triangles[18..]);
		// The field is non-public, so it is set through reflection.
		typeof(BELVONIAText).GetField("_overflowType", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(label, BELVONIAText.OverflowType.NewLine);
		label.Text = "AA AA";
		// The first and last vertices lie at mirrored x, so the text is centred on the box.
		Assert.Equal(-mesh.vertices[0].x, mesh.vertices[19].x, 5);
		label.Text = "A A\nAAAAA";
		// Nine characters, the newline counted, make 36 vertices.
		Assert.Equal(36, mesh.vertices.Length);
		// Vertex 8 starts the second A; it shares the first vertex's y, so "A A" stays one line
		// although AAAAA, 90 px at 18 each, is wider than the box.
		Assert.Equal(mesh.vertices[0].y, mesh.vertices[8].y);

		// Animated sprite: version, "FPA", frames, name, labels, actions, sounds, layers with key frames.
		File.WriteAllBytes(Path.Combine(folder, "anim.bytes"), Binary(w =>
		{
			w.Write((byte)1); w.Write(Encoding.ASCII.GetBytes("FPA")); w.Write(10); Fixed(w, "anim", 64);
			w.Write(1); Fixed(w, "intro", 64); w.Write(0);
			w.Write(1); w.Write(9); w.Write((int)BELVONIAKeyFrameAction.ActionTypes.GotoAndPlay); w.Write(0);
			// Each list starts with its count; the sound at frame 3 gets a 256-byte path.
			w.Write(1); w.Write(3); Fixed(w, "sounds/sfx/pop", 256);
			// The layer names the "atlas" texture read above, so its sprite is expected to share
			// that material.
			w.Write(1); Fixed(w, "layer1", 64); Fixed(w, "atlas", 256); w.Write((int)BELVONIAAnimatedSpriteReader.LayerTypes.Sprite);
			w.Write(2);
			foreach (int frame in new[] { 0, 9 })
			{
				w.Write(frame); w.Write(0); w.Write(1); w.Write(0);
				foreach (float f in new float[] { 0, 0, 1, 1, 1, 1, 1, 1, 1, 10, 20, 1, 1, 0, 0, 0 }) w.Write(f);
			}
		}));
		BELVONIAAnimatedSprite sprite = new GameObject("holder").AddComponent<BELVONIAAnimatedSprite>();
		BELVONIAAnimatedSpriteReader.LoadAnimatedSprite(sprite, (TextAsset)UnityEngine.Resources.Load("anim"));
		Assert.Equal("anim", sprite.name);
		Assert.Equal(0, sprite.Labels["intro"]);
		Assert.Equal(BELVONIAKeyFrameAction.ActionTypes.GotoAndPlay, sprite.Actions[9].type);
		Assert.Equal("sounds/sfx/pop", sprite.Sounds[3]);
		Assert.Equal(2, sprite.Timelines["layer1"].Keyframes.Count);
		Assert.Same(texture.material, ((BELVONIASprite)sprite.Timelines["layer1"].AnimatedObject).Texture.material);

		// Played in Update at a fixed rate of 10 frames a second, it moves 2 frames in 7 updates of 1/30 s.
		GameObject slow = new GameObject("slow");
		// Unity runs Awake when a component is added to an active object, so the object stays
		// inactive until the binary, rate and update flags are set.
		slow.SetActive(false);
		BELVONIAAnimatedSprite slowSprite = slow.AddComponent<BELVONIAAnimatedSprite>();
		slowSprite.animatedSpriteBinary = (TextAsset)UnityEngine.Resources.Load("anim");
		slowSprite.animationsFPS = 10;
		slowSprite.useUpdate = slowSprite.useFixedFrameRate = true;
		slow.SetActive(true);
		slowSprite.GotoAndPlay(0);
		EngineHost.RunFrames(7);
		// 7 × 1/30 s ≈ 0.233 s at 10 frames a second covers two whole frames.
		Assert.Equal(2, slowSprite.CurrentFrame);

		// Data in another format is refused with an error.
		File.WriteAllBytes(Path.Combine(folder, "bad.bytes"), new byte[] { 1, 0, 0, 0, 0, 0, 0, 0 });
		// After the version byte come zeros where "FPT" is expected; only the logged error is
		// checked.
		BELVONIATextureReader.ReadTexture((TextAsset)UnityEngine.Resources.Load("bad"));
		Assert.Contains(EngineHost.LogLines, line => line.Contains("bad does not contains the correct BELVONIA Texture format"));
	}

	static byte[] Binary(Action<BinaryWriter> write)
	{
		using MemoryStream stream = new MemoryStream();
		// The writer is disposed before ToArray so its buffered bytes reach the stream; ToArray
		// still works on the closed MemoryStream.
		using (BinaryWriter writer = new BinaryWriter(stream))
		{
			write(writer);
		}
		return stream.ToArray();
	}

	/// <summary>
	/// Writes the UTF-8 text into a zero-filled block of exactly length bytes; longer text makes
	/// CopyTo throw.
	/// </summary>
	static void Fixed(BinaryWriter writer, string text, int length)
	{
		byte[] bytes = new byte[length];
		Encoding.UTF8.GetBytes(text).CopyTo(bytes, 0);
		writer.Write(bytes);
	}
}
