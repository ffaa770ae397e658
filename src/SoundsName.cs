/// <summary>
/// Names of the sound and music clips; each value is the AudioClip name SoundsManager looks up
/// in its sound pack, or in its music pack for the music_* names.
/// </summary>
public static class SoundsName
{
	/// <summary>
	/// Scenes.SoundsManagerPrefab finds every constant here by reflection and gives each one its
	/// own AudioSource holding a blank one-second clip. Adding a constant therefore adds a source,
	/// and every value must be a string.
	/// </summary>
	public const string achievement_unlocked = "achievement_unlocked";
	/// <summary>
	/// The value, not the field name, becomes the clip name. Here the two are the same throughout,
	/// so a constant's name is also its clip name.
	/// </summary>
	public const string add_ingridient_to_bowl = "add_ingridient_to_bowl";
	public const string add_sauce = "add_sauce";
	/// <summary>
	/// The background_* names lack the music_ prefix, so they go to the sound pack and do not loop.
	/// </summary>
	public const string background_amusementpark = "background_amusementpark";
	public const string background_beach = "background_beach";
	public const string background_city = "background_city";
	public const string background_menu = "background_menu";
	public const string background_park = "background_park";
	public const string bin_close = "bin_close";
	public const string bin_open = "bin_open";
	public const string client_serve_dish = "client_serve_dish";
	public const string client_walk_1 = "client_walk_1";
	public const string client_walk_2 = "client_walk_2";
	public const string clock_alarm = "clock_alarm";
	public const string coins = "coins";
	public const string countdown = "countdown";
	public const string frenchfries_fry = "frenchfries_fry";
	public const string frenchfries_fry_complete = "frenchfries_fry_complete";
	public const string fry_failed = "fry_failed";
	public const string frying_over = "frying_over";
	public const string gameplay_fireworks = "gameplay_fireworks";
	public const string grab_bread = "grab_bread";
	public const string grab_generic = "grab_generic";
	public const string grab_ingridients = "grab_ingridients";
	public const string ice_cream_failed = "ice_cream_failed";
	public const string ice_cream_move_1 = "ice_cream_move_1";
	public const string ice_cream_move_2 = "ice_cream_move_2";
	public const string ice_cream_move_3 = "ice_cream_move_3";
	public const string ice_cream_placed_1 = "ice_cream_placed_1";
	public const string ice_cream_placed_2 = "ice_cream_placed_2";
	public const string ice_cream_placed_3 = "ice_cream_placed_3";
	public const string ice_cream_placed_4 = "ice_cream_placed_4";
	public const string ice_cream_ready = "ice_cream_ready";
	public const string level_start_goal_in = "level_start_goal_in";
	public const string level_start_goal_out = "level_start_goal_out";
	/// <summary>
	/// menu1 has no music_ prefix either, so it is a sound-pack clip that plays once.
	/// </summary>
	public const string menu1 = "menu1";
	public const string menu_intro_horn = "menu_intro_horn";
	public const string menu_van_rollup = "menu_van_rollup";
	public const string money_collected = "money_collected";
	/// <summary>
	/// The five music_* names that follow go to the music pack with loop set. Because the test is
	/// an ordinal, case-sensitive prefix check, a name such as MUSIC_park would land in the sound
	/// pack instead.
	/// </summary>
	public const string music_amusementpark = "music_amusementpark";
	public const string music_beach = "music_beach";
	public const string music_city = "music_city";
	public const string music_menu = "music_menu";
	public const string music_park = "music_park";
	/// <summary>
	/// From here on, each name goes to the sound pack again.
	/// </summary>
	public const string oven_beep = "oven_beep";
	public const string plate_on_table = "plate_on_table";
	public const string prepare_frying_pan = "prepare_frying_pan";
	public const string prepare_frying_pan_burnt = "prepare_frying_pan_burnt";
	public const string roll_fry = "roll_fry";
	public const string roll_fry_complete = "roll_fry_complete";
	public const string roll_got_wet = "roll_got_wet";
	public const string salad_chopping = "salad_chopping";
	public const string salad_chopping_end = "salad_chopping_end";
	public const string sauce_refill = "sauce_refill";
	public const string sausage_fry = "sausage_fry";
	public const string screen_open = "screen_open";
	public const string soda_beeper = "soda_beeper";
	public const string soda_failed = "soda_failed";
	public const string soda_overflow = "soda_overflow";
	public const string soda_start = "soda_start";
	public const string table_clean_4 = "table_clean_4";
	public const string table_clean_finished = "table_clean_finished";
	public const string table_clean_partial = "table_clean_partial";
	public const string thrash_can = "thrash_can";
	/// <summary>
	/// Reflection takes no account of declaration order, so a constant can go anywhere in the class
	/// and still get its source.
	/// </summary>
	public const string ui_button = "ui_button";
}
