/// <summary>
/// The game's windows; each name is also the name of the window's prefab. The order is the
/// priority of the window queue (WindowManager sorts by the integer value): after a spin the level-up
/// and the wins show before the bonus games, and the shops, settings and promo come last.
/// </summary>
public enum EGameWindow
{
	wnd_invalid,
	wnd_level_up,
	wnd_mega_win,
	wnd_big_win,
	wnd_free_spin_animation,
	wnd_bonus_game,
	wnd_bonus_game_card,
	wnd_bonus_game_box,
	wnd_rate_us,
	wnd_extra_marks_present,
	wnd_bonus_by_timer,
	wnd_wheel_fortune,
	wnd_win_wheel_fortune,
	wnd_add_found,
	wnd_add_gems,
	wnd_shop,
	wnd_settings,
	wnd_help,
	wnd_promo
}
