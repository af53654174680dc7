/// <summary>
/// Rate-us window: on_rate opens the store page for this app's package, then hides the window.
/// </summary>
public class Window_RateUs : WindowBase {

	public override EGameWindow GetWindowType() {
		return EGameWindow.wnd_rate_us;
	}

    internal override bool CanShowBanner()
    {
        return true;
    }

    void on_rate() {
        NotificationUtils.OpenInMarket(NotificationUtils.getPackageName());

        hide();
    }
}
