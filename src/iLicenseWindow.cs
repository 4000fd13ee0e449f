// The licence page opened from the title's top menu; it is only shown and closed.
public class iLicenseWindow : ShopDelayWindow
{
}
