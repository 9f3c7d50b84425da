using System;
using System.IO;
using System.Linq;
using Facebook.Unity;
using FyberPlugin;
using UnityEngine;
using Xunit;

// One test a job of DESIGN.md, each on a new scene built by the example; the engine stand-in is static, so they run one at a time.
public class JobTests {
	readonly StringWriter log = new();
	readonly Scene scene = new();

	public JobTests() {
		Console.SetOut(log);
		PlayerPrefs.SetInt("fbshare", 0);
	}

	/// <summary>
	/// Reads whichever material the preview renderer holds now, which a model button can swap for a
	/// craft's own.
	/// </summary>
	ProceduralMaterial Edited => (ProceduralMaterial)scene.preview.GetComponent<Renderer>().material;
	ProceduralMaterial Craft(int n) => (ProceduralMaterial)scene.crafts[n - 1].Find("Spacecraft0" + n).GetComponent<Renderer>().sharedMaterial;

	[Fact]
	public void WindowControlsPaintTheEditedMaterial() {
		// The window starts at x 724; under its title: Select_Model label and slider, Parts_Color label and picker (128 high) at y 80.
		MonoBehaviour.Frame(0);
		// Halfway across the slider gives 1 + (6 − 1) × 0.5 = 3.5.
		scene.Press("874,50");
		Assert.Equal(3.5f, Edited.GetProceduralFloat("Select_Model"));
		var green = new Color(0, 1, 0, 1);
		// The pixel under the coming press is set green, so the assertion shows the colour is read
		// from the picker texture.
		scene.paint.colorPicker.SetPixel(120, 128 - 45, green);
		scene.Press("854,100");
		Assert.Equal(green, Edited.GetProceduralColor("Parts_Color"));
		// Index 2 of Finish is Metal.
		scene.Press("774,421");
		Assert.Equal(2, Edited.GetProceduralEnum("Finish"));
	}

	[Fact]
	public void ModelButtonShowsThatCraftAloneAndEditsItsMaterial() {
		MonoBehaviour.Frame(0);
		// The first button picks craft 3 and the second craft 4, leaving only craft 4 shown and
		// its material on the preview.
		scene.Press("230,740");
		scene.Press("290,740");
		Assert.Equal(new[] { false, false, false, true, false, false }, scene.crafts.Select(c => c.gameObject.activeSelf));
		Assert.Same(Craft(4), Edited);
		Assert.Equal(4, Craft(4).GetProceduralFloat("Select_Model"));
		Assert.Equal(3, Craft(3).GetProceduralFloat("Select_Model"));
		scene.Press("774,421");
		Assert.Equal(2, Craft(4).GetProceduralEnum("Finish"));
	}

	[Fact]
	public void EachFrameTurnsTheCraftsAndColoursTheIcons() {
		MonoBehaviour.Frame(0);
		MonoBehaviour.Frame(1);
		Assert.All(scene.crafts.Append(scene.preview), c => Assert.Equal(15, c.eulerAngles.y));
		var colours = scene.icons.Select(i => i.color).ToArray();
		Assert.Equal(Edited.GetProceduralColor("Parts_Color"), colours[2]);
		Assert.All(colours.Where((c, i) => i != 2), c => Assert.Equal(Edited.GetProceduralColor("Glass_Color"), c));
	}

	[Fact]
	public void PreviewWithoutSubstanceWarnsAndTheFrameGoesOn() {
		// A plain Material makes the GUI script warn; the Sun's nonzero light shows the frame
		// still ran the scripts after it.
		scene.preview.GetComponent<Renderer>().sharedMaterial = new Material();
		MonoBehaviour.Frame(0);
		Assert.Contains("Cant find a substance on this Transform: Preview", log.ToString());
		Assert.NotEqual(0, scene.light.intensity);
	}

	[Fact]
	public void SunFollowsTheCosineFromFullLightToNone() {
		MonoBehaviour.Frame(0);
		Assert.Equal(1, scene.light.intensity, 5);
		MonoBehaviour.Frame(5);
		Assert.Equal(0.5f, scene.light.intensity, 5);
		MonoBehaviour.Frame(5);
		Assert.Equal(0, scene.light.intensity, 5);
	}

	[Fact]
	public void WakeInitialisesOnceAndDropsUnlockedLocksOnALaterLoad() {
		MonoBehaviour.Frame(0);
		Assert.True(FB.IsInitialized);
		Assert.All(scene.facebook.Locks, l => Assert.True(l));
		// IsInitialized is static and stays true from the first scene, so the later load meets an
		// initialised SDK.
		PlayerPrefs.SetInt("fbshare", 2);
		var later = new Scene();
		MonoBehaviour.Frame(0);
		Assert.Contains("FB.ActivateApp", log.ToString());
		Assert.All(later.facebook.Locks, l => Assert.False(l));
	}

	[Fact]
	public void LogInSavesAndPostsAScreenshotOrLogsTheCancel() {
		var image = Path.Combine(Application.persistentDataPath, "image");
		// Deleted first so the checks see only this run's file.
		File.Delete(image);
		MonoBehaviour.Frame(0);
		// UserCancels is static, so it is cleared right after the press to keep it away from the
		// next login and from other tests.
		FB.UserCancels = true;
		scene.Press("LogIn");
		FB.UserCancels = false;
		Assert.Contains("Canceled Login", log.ToString());
		Assert.False(File.Exists(image));
		scene.Press("LogIn");
		// These four bytes begin the PNG signature.
		Assert.Equal(new byte[] { 137, 80, 78, 71 }, File.ReadAllBytes(image).Take(4));
		Assert.Contains("FB.API POST me/photos: image InteractiveConsole.png", log.ToString());
	}

	[Fact]
	public void ShareLogsTheWebDialogResult() {
		MonoBehaviour.Frame(0);
		scene.Press("Share");
		Assert.Contains("Success Response:\nhttps://video.example/studio/videos/0000000000000000/ shared with the WEB dialog", log.ToString());
	}

	[Fact]
	public void UnlockModeStoresPrefsHidesCanvasesAndDestroysLocks() {
		MonoBehaviour.Frame(0);
		scene.Press("UnlockMode");
		Assert.Equal(new[] { 2, 2, 2 }, new[] { "unlockmine", "minelevel", "fbshare" }.Select(PlayerPrefs.GetInt));
		Assert.False(scene.facebook.FBCanvas.activeSelf || scene.facebook.FBCanvas2.activeSelf);
		Assert.All(scene.facebook.Locks, l => Assert.False(l));
	}

	[Fact]
	public void FyberEnumNamesAreTheValuesAsWritten() {
		Assert.Equal("three_g high_school middle_eastern", $"{UserConnection.three_g} {UserEducation.high_school} {UserEthnicity.middle_eastern}");
	}
}
