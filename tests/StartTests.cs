/*
 * Starts the game and checks the main menu it reaches, and that a second visit to the menu sends
 * no analytics start again.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void StartReachesTheMainMenuWithItsButtonsSceneAndMusic()
	{
		GameRun run = new GameRun();
		run.Wait(2);
		Assert.Equal("MainMenu+MainMenuButton", run.Scene);
		AudioSource music = GameObject.Find("Music").GetComponent<AudioSource>();
		Assert.True(music.isPlaying);
		Assert.Equal("Sound/menu_music", music.clip.name);
		Assert.Equal(0, EngineHost.ExceptionCount);
	}

	[Fact]
	public void ASecondVisitOfTheMenuDoesNotStartAnalyticsAgain()
	{
		GameRun run = new GameRun();
		run.Wait(2);
		LevelLoadFade.FadeAndLoadLevel("MainMenu", 0.5f);
		run.Wait(2);
		Assert.Equal("MainMenu+MainMenuButton", run.Scene);
		// Playtomic.Sent logs each message, so one Initialize and one View after two visits means
		// the second visit sent neither.
		Assert.Single(Playtomic.Sent.FindAll(s => s.StartsWith("Initialize")));
		Assert.Single(Playtomic.Sent.FindAll(s => s == "View"));
	}
}
