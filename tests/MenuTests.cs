/*
 * Checks the main menu by playing it: route buttons and their states, the map and bus choosers,
 * garage specs, prices and unlocks, options kept across a reload, the language list, and a level
 * loaded with the chosen map, route and bus. Each fact starts a fresh game with Game.Start; where
 * a state must exist first, the fact sets Level values directly and reloads MainMenu so the menu
 * reads them.
 */
using UnityEngine;
using Xunit;
using static Play;

public class MenuTests
{
	[Fact]
	public void RoutesShowTheirStateAndOnlyPlayableOnesStart()
	{
		Game.Start();
		// Route 2 of map 0 is stored as done, and the asserts show route 0 unlocked and route 1
		// locked; the reload makes the menu show the stored state.
		Level.SetRoutesInfo(0, 2, 2);
		Application.LoadLevel("MainMenu");
		Do("wait 0.1");
		Assert.True(Active("route_0_0/unlocked"));
		Assert.True(Active("route_0_1/locked"));
		Assert.True(Active("route_0_2/done"));
		// Tapping a locked route loads nothing, while a done route still starts and sets route 2
		// and loadGame 1.
		Do("tap route_0_1", "wait 0.1");
		Assert.Equal("MainMenu", Application.loadedLevelName);
		string printed = Do("tap route_0_2", "wait 0.2");
		Assert.Contains("Loaded level Map0", printed);
		Assert.Equal(2, Level.route);
		Assert.Equal(1, Level.loadGame);
	}

	[Fact]
	public void MapChooserWrapsBothWaysAndSetsTheMap()
	{
		Game.Start();
		// Going back from map 0 wraps to map 2 and going forward from map 2 wraps to 0, so there
		// are three maps.
		Do("tap btn_map_prev");
		Assert.True(Active("map_2"));
		Assert.False(Active("map_0"));
		Assert.Equal(2, Level.map);
		Do("tap btn_map_next");
		Assert.True(Active("map_0"));
		Assert.False(Active("map_2"));
		Assert.Equal(0, Level.map);
	}

	[Fact]
	public void GarageBrowsesWithWrapShowsSpecsAndUnlocksBusOneBySharing()
	{
		Game.Start();
		UILabel price = Get<UILabel>("lbl_price");
		Assert.Equal("UNLOCKED", price.text);
		// Going back from bus 0 wraps to bus 16. Its specs are read from the ShowroomVehicle on
		// the spawned clone, and its price shows in red as an XP threshold.
		Do("tap btn_bus_prev");
		Assert.Equal(16, Get<VehicleChooser>("VehicleChooser").currVehicle);
		ShowroomVehicle shown = Get<ShowroomVehicle>("bus16(Clone)");
		Assert.Equal(shown.horsepower + " HP", Get<UILabel>("lbl_horsepower").text);
		Assert.Equal(shown.torque + " NM", Get<UILabel>("lbl_torque").text);
		Assert.Equal(shown.max_passengers.ToString(), Get<UILabel>("lbl_passengers").text);
		Assert.Equal("UNLOCK AT\n150,000 XP", price.text);
		Assert.Equal(Color.red, price.color);
		Assert.True(Active("btn_purchase"));
		Assert.False(Active("btn_select"));
		// Moving on destroys the shown clone; the wait lets that deferred destroy take place.
		Do("tap btn_bus_next", "wait 0.1");
		Assert.Null(Obj("bus16(Clone)"));
		// From bus 16 two steps forward reach bus 1, which unlocks by sharing. Sharing and then
		// selecting makes it the stored vehicle.
		Do("tap btn_bus_next");
		Assert.True(Active("btn_share_unlock"));
		Do("tap btn_share_unlock", "tap btn_select");
		Assert.Equal("UNLOCKED", price.text);
		Assert.Equal(1, Level.GetVehicle());
	}

	[Fact]
	public void GaragePricesFollowTotalXpAndAPurchase()
	{
		Game.Start();
		Level.SetTotalXP(10000);
		Application.LoadLevel("MainMenu");
		Do("wait 0.1");
		UILabel price = Get<UILabel>("lbl_price");
		// With 10,000 XP, bus 2 shows as unlocked and no share button appears, while bus 3 needs
		// 20,000.
		Do("tap btn_bus_next", "tap btn_bus_next");
		Assert.Equal("UNLOCKED", price.text);
		Assert.False(Active("btn_share_unlock"));
		Do("tap btn_bus_next");
		Assert.Equal("UNLOCK AT\n20,000 XP", price.text);
		// Tapping purchase does not unlock by itself; the label changes only once the purchase is
		// stored and the chooser is told to update.
		Do("tap btn_purchase");
		Assert.Equal("UNLOCK AT\n20,000 XP", price.text);
		// The store pays only here, in the test.
		Level.SetPurchasedVehicle(3, 1);
		Get<VehicleChooser>("VehicleChooser").UpdateGUIPurchasedVehicle();
		Assert.Equal("UNLOCKED", price.text);
		Assert.True(Active("btn_select"));
	}

	[Fact]
	public void OptionsChangeAndAreKeptForTheNextScreen()
	{
		Game.Start();
		Assert.Equal(0.5f, Get<UISlider>("slider_sensitivity").value, 3);
		// One tap each moves steering to the previous mode (the wheel), units to MPH, the
		// transmission to manual and auto start to on.
		Do("tap btn_steer_prev", "tap btn_metrics", "tap btn_transmission", "tap btn_autostart");
		Get<UISlider>("slider_sensitivity").value = 0.8f;
		// The slider is set in code and then held and released as a player would; the stored
		// sensitivity is read during the hold and after the release.
		Do("hold slider_sensitivity");
		Assert.Equal(1.0f, Level.GetSensitivity(), 3);
		Do("release slider_sensitivity");
		Assert.Equal(1.3f, Level.GetSensitivity(), 3);
		Application.LoadLevel("MainMenu");
		Do("wait 0.1");
		Assert.True(Active("opt_wheel"));
		Assert.False(Active("opt_tilt"));
		Assert.Equal("MPH", Get<UILabel>("opt_metrics").text);
		Assert.Equal("MANUAL", Get<UILabel>("opt_transmission").text);
		Assert.True(Active("opt_engine_on"));
		Assert.Equal(0.8f, Get<UISlider>("slider_sensitivity").value, 3);
		// One more step of each brings the driving mode and the speed unit back to 0.
		Do("tap btn_steer_next", "tap btn_metrics");
		Assert.Equal(0, Level.GetDrivingMode());
		Assert.Equal(0, Level.GetSpeed());
	}

	[Fact]
	public void LanguagePopupListsTheShippedLanguagesAndAChoiceOfOneSetsIt()
	{
		Game.Start();
		UIPopupList list = Get<UIPopupList>("language");
		// Only two languages are listed; choosing one that is not listed prints a message and
		// leaves English in place.
		Assert.Equal(new[] { "English", "Romana" }, list.items);
		Assert.Equal("English", list.value);
		Assert.Contains("offers no Deutsch", Do("choose language Deutsch"));
		Assert.Equal("English", Localization.language);
		Do("choose language Romana");
		Assert.Equal("Romana", Localization.language);
	}

	[Fact]
	public void ButtonActivateSetsItsTargetsState()
	{
		Game.Start();
		// Two taps still leave the credits shown, because the button sets its targets' state
		// instead of toggling it.
		Do("tap btn_credits", "tap btn_credits");
		Assert.True(Active("credits"));
		Do("tap btn_credits_close");
		Assert.False(Active("credits"));
	}

	[Fact]
	public void LoadingPlaysTheChosenMapRouteAndBus()
	{
		Game.Start();
		// Bus, map and route are set through Level before StartGame. The loaded Map1 then holds
		// its props, route1's stops with a final stop, and country asphalt.
		Level.SetVehicle(3);
		Level.map = 1;
		Level.route = 1;
		MainMenu.StartGame();
		string printed = Do("wait 0.2");
		Assert.Contains("Loaded level Map1", printed);
		Assert.NotNull(Obj("house/house_model"));
		Assert.NotNull(Obj("bench/bench_model"));
		Assert.True(Obj("route1/Bus_Stop").GetComponent<BusStop>() != null);
		Assert.True(Obj("route1/Bus_Stop_Finish").GetComponent<BusStop>().final_stop);
		Assert.Equal("asphalt_country", Get<TextureChanger>("TextureChanger").asphalt_mats[0].mainTexture.name);
		Assert.True(Active("route1"));
		Assert.False(Active("route0"));
		MainGameplay main = Get<MainGameplay>("MainGameplay");
		Assert.Equal("bus3(Clone)", main.vehicle.name);
		// The bus is placed at the position of the route's root object.
		Assert.Equal(Obj("route1").transform.position, main.vehicle.transform.position);
		// With loadGame at 0, loading LoadGameplay goes back to MainMenu instead of to a map.
		Level.loadGame = 0;
		Application.LoadLevel("LoadGameplay");
		Do("wait 0.1");
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}
}
