/*
 * Checks tile mesh layout and fades, clip chaining for the chef and customer helpers, and Persian
 * text layout, with Host.Frame(step) advancing fades and clips by that many seconds.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using XLua;
using Xunit;

// The visual components: TileMesh and the animation helpers from Lua after the start,
// PersianText and FixPersian from C# (they are not exposed to Lua).
public class VisualTests
{
	static LuaEnv Start()
	{
		// Resets the host before booting so objects made by earlier tests are not found by name.
		Host.Reset();
		return Boot.Start("print('boot')");
	}

	static TileMesh LuaTileMesh(LuaEnv env)
	{
		env.DoString("tm = CS.UnityEngine.GameObject('Tiles'):AddComponent(typeof(CS.TileMesh))", "test", null);
		return GameObject.Find("Tiles").GetComponent<TileMesh>();
	}

	/// <summary>
	/// 42 by 36 tiles give 1512 tiles; at four vertices and six indices each that is 6048 vertices
	/// and 9072 indices. The offsets 0.49 and 0.38 are half of the 0.98 and 0.76 tile sizes. The
	/// last six indices form two triangles over the final tile's four vertices.
	/// </summary>
	[Fact]
	public void TileMeshCreatesOneMeshOfIsometricDiamonds()
	{
		LuaEnv env = Start();
		TileMesh tiles = LuaTileMesh(env);
		env.DoString("tm:CreateMeshes(42, 36, 0.98, 0.76)", "test", null);
		Mesh mesh = tiles.GetComponent<MeshFilter>().mesh;
		Vector3[] v = mesh.vertices;
		int[] t = mesh.triangles;
		Assert.Equal(6048, v.Length);
		Assert.Equal(9072, t.Length);
		// Tile row 1, column 2 (the 45th) sits at ((2+1)*0.49, (1-2)*0.38); its left and top corners.
		Assert.Equal(1.47f, v[44 * 4].x, 4);
		Assert.Equal(0f, v[44 * 4].y, 4);
		Assert.Equal(1.96f, v[44 * 4 + 1].x, 4);
		Assert.Equal(0.38f, v[44 * 4 + 1].y, 4);
		Assert.Equal(new[] { 6044, 6045, 6046, 6046, 6047, 6044 }, t[9066..]);
	}

	/// <summary>
	/// With 0.125 s frames, alpha moves 0.25 per frame, so a fade takes four frames and then holds.
	/// renderer.material is a separate instance, so the shared red material keeps alpha 1 while the
	/// instance ends at 0.
	/// </summary>
	[Fact]
	public void TileMeshFadesItsOwnMaterialInAndOutOverFrames()
	{
		LuaEnv env = Start();
		TileMesh tiles = LuaTileMesh(env);
		MeshRenderer renderer = tiles.GetComponent<MeshRenderer>();
		Material shared = new Material();
		shared.color = new Color(1, 0, 0, 1);
		renderer.sharedMaterial = shared;
		List<float> seen = new List<float>();
		foreach (string fade in new[] { "true", "false" })
		{
			env.DoString("tm:Fade(" + fade + ")", "test", null);
			for (int i = 0; i < 6; i++)
			{
				Host.Frame(0.125f);
				seen.Add(renderer.material.color.a);
			}
		}
		Assert.Equal(new[] { 0, 0.25f, 0.5f, 0.75f, 1, 1, 1, 0.75f, 0.5f, 0.25f, 0, 0 }, seen);
		Assert.NotSame(shared, renderer.material);
		Assert.Equal(1f, shared.color.a);
		Assert.Equal(new Color(1, 0, 0, 0), renderer.material.color);
	}

	static Animation Animated(string name, params string[] clips)
	{
		Animation ani = new GameObject(name).AddComponent<Animation>();
		foreach (string clip in clips)
		{
			ani.AddClip(new AnimationClip(), clip);
		}
		return ani;
	}

	/// <summary>
	/// In state 1 a finished selected clip leads to make_food. In state 0 it leads to idle, and
	/// finished make_food_before and idle clips both lead to make_food. Each time, the clip that
	/// was playing is put back to frame 0.
	/// </summary>
	[Fact]
	public void ChefChainsClipsWhenOneFinishes()
	{
		LuaEnv env = Start();
		Animation ani = Animated("Chef", "selected", "make_food_before", "make_food", "idle");
		ani.gameObject.AddComponent<AnimationHelperChef>();
		env.DoString(@"chef = CS.UnityEngine.GameObject.Find('Chef'):GetComponent(typeof(CS.AnimationHelperChef))
			chef:SetState(1) chef:Play('selected')", "test", null);
		Host.Frame(0.25f);
		Assert.Equal(0.25f, ani["selected"].time);
		// Cooking: "selected" ends in "make_food"; the finished clip is put back to its first frame.
		env.DoString("chef:OnAnimationPlayFinish('selected')", "test", null);
		Assert.True(ani.IsPlaying("make_food"));
		Assert.Equal("selected@0", ani.sampledPose);
		Assert.False(ani["selected"].enabled);
		Assert.Equal(0f, ani["selected"].time);
		env.DoString("chef:SetState(0) chef:OnAnimationPlayFinish('selected')", "test", null);
		Assert.True(ani.IsPlaying("idle"));
		Assert.Equal("make_food@0", ani.sampledPose);
		env.DoString("chef:OnAnimationPlayFinish('make_food_before')", "test", null);
		Assert.True(ani.IsPlaying("make_food"));
		env.DoString("chef:OnAnimationPlayFinish('idle')", "test", null);
		Assert.True(ani.IsPlaying("make_food"));
	}

	/// <summary>
	/// The second Play replaces the first clip, and the clip has stopped by the end of the second
	/// 0.5 s frame.
	/// </summary>
	[Fact]
	public void CustomerPlaysTheClipUntilItEnds()
	{
		LuaEnv env = Start();
		Animation ani = Animated("Customer", "walk", "sit");
		ani.gameObject.AddComponent<AnimationHelperCustomer>();
		env.DoString(@"c = CS.UnityEngine.GameObject.Find('Customer'):GetComponent(typeof(CS.AnimationHelperCustomer))
			c:Play('walk') c:Play('sit')", "test", null);
		Assert.True(ani.IsPlaying("sit"));
		Assert.False(ani.IsPlaying("walk"));
		Host.Frame(0.5f);
		Assert.True(ani.isPlaying);
		Host.Frame(0.5f);
		Assert.False(ani.isPlaying);
	}

	/// <summary>
	/// At 84 units the text breaks into two lines. Widening to 280 puts both on one line, in the
	/// other order. With ingoreSizeChange set, a later narrowing leaves the text as it was.
	/// </summary>
	[Fact]
	public void PersianTextKeepsTheRawLayoutAndFollowsResizes()
	{
		Host.Reset();
		Text text = new GameObject("Label").AddComponent<Text>();
		RectTransform rt = text.rectTransform;
		rt.rect = new Rect(0, 0, 84, 40);
		PersianText persian = text.gameObject.AddComponent<PersianText>();
		// "Hello friends, a book": 12 characters of 7 units fit the line; tags and entities go.
		persian.SetPersianText("سلام <b>دوستان</b> یک کتاب&amp;");
		string line1 = " \u0646\uFE8E\uFE98\uFEB3\u0648\u062F \u0645\uFEFC\uFEB3";
		string line2 = "\u0628\uFE8E\uFE98\uFEDB \uFB8F\uFEF3";
		Assert.Equal(line1 + "\n" + line2, text.text);
		rt.rect = new Rect(0, 0, 280, 40);
		Assert.Equal(line2 + line1, text.text);
		persian.ingoreSizeChange = true;
		rt.rect = new Rect(0, 0, 84, 40);
		Assert.Equal(line2 + line1, text.text);
	}

	/// <summary>
	/// The expected strings are compared code unit by code unit, so both the letter forms and their
	/// order are checked.
	/// </summary>
	[Fact]
	public void FixPersianShapesReordersAndKeepsPersianLetters()
	{
		Host.Reset();
		// "Small fish (12 years)": the fatha is dropped, the number stays left to right.
		string fixedText = "مَاهی کوچک (12 سال)".FixPersian(true);
		Assert.Equal("(\u0644\uFE8E\uFEB3 \u0661\u0662) \uFB8F\uFB7C\uFEEE\uFEDB \uFBFD\uFEEB\uFE8E\uFEE3", fixedText);
		Assert.Equal("12 \uFBFD\uFEEB\uFE8E\uFEE3", "ماهی 12".FixPersian(false));
		// "To clear": a keheh and a yeh that join neither neighbour come back as the Persian letters.
		Assert.Equal("\u06A9\uFE8E\uFB58 \u06CC\u0627\uFEAE\uFE91", "برای پاک".FixPersian(false));
	}
}
