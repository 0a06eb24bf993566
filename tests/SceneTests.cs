/*
 * Tests drive the start menu, intro, transition and end scenes through Play's Build, Run and
 * Press, then check the load requests captured in Loads, animator logs, objects found by name and
 * the quit flag. Each Build resets time scale, pause state, quit flag and Loads, so one test can
 * rebuild a scene several times.
 */
using UnityEngine;

using Xunit;

/// <summary>
/// The start menu and the scenes between the levels.
/// </summary>
public class SceneTests : Play
{
	[Fact]
	public void TheMenuStartsAndQuits()
	{
		Build("menu");
		UILogic menu = Find<UILogic>("Menu");
		menu.StartGame("Level1");
		// Runs a single frame, since 0.02 × 60 − 0.5 = 0.7.
		Run(0.02f);
		Assert.Equal(new[] { "Level1" }, Loads);

		Build("menu");
		// Quit must restore the time scale to 1, and the quit lands between 0.2 and 0.3 seconds
		// later.
		Time.timeScale = 0;
		Find<UILogic>("Menu").Quit();
		Assert.Equal(1, Time.timeScale);
		Run(0.2f);
		Assert.False(Application.QuitCalled);
		Run(0.1f);
		Assert.True(Application.QuitCalled);
	}

	[Fact]
	public void TheMenuButtonsShowAndHideTheirPanels()
	{
		Build("menu");
		Run(0.02f);
		UILogic menu = Find<UILogic>("Menu");

		menu.ViewControls();
		menu.ViewChooseLevel();
		Assert.NotNull(GameObject.Find("Controls"));
		Assert.NotNull(GameObject.Find("ChooseLevel"));
		// Each button toggles its panel, so a second call hides what the first showed.
		menu.ViewControls();
		menu.ViewChooseLevel();
		Assert.Null(GameObject.Find("Controls"));
		Assert.Null(GameObject.Find("ChooseLevel"));
	}

	[Fact]
	public void TheIntroFadesOutThenLoadsTheNextScene()
	{
		Build("intro Next");
		Animator animator = Find<Animator>("StartCutsceneControl");
		// The fade is expected between 3.9 and 4.1 seconds, then the load within 1.4 seconds more.
		Run(3.9f);
		Assert.Empty(animator.Log);
		Run(0.2f);
		Assert.Equal(new[] { "FadeOut" }, animator.Log);
		Run(1.4f);
		Assert.Equal(new[] { "Next" }, Loads);
	}

	[Fact]
	public void TheTransitionLoadsTheNextScene()
	{
		Build("transition Next");
		// The load is expected between 2.4 and 2.6 seconds.
		Run(2.4f);
		Assert.Empty(Loads);
		Run(0.2f);
		Assert.Equal(new[] { "Next" }, Loads);
	}

	[Fact]
	public void TheEndTakesReturnOnlyOnceItsTextShows()
	{
		Build("end Menu");
		Animator animator = Find<Animator>("EndControl");
		Run(0.25f);
		// This Return comes too early and must be ignored.
		Press(KeyCode.Return);
		Assert.Null(GameObject.Find("EndText"));
		Run(3.25f);
		Assert.NotNull(GameObject.Find("EndText"));

		Press(KeyCode.Return);
		Assert.Null(GameObject.Find("EndText"));
		Assert.Equal(new[] { "FadeOut" }, animator.Log);
		Run(1.25f);
		Assert.Equal(new[] { "Menu" }, Loads);
	}
}
