// The alphabet keyboard window of the code input on the communication page.
public class AlphabetInputWindow : ShopDelayWindow
{
}
