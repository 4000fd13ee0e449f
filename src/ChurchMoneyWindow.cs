// Gold window of the church: the party's gold, counted down to the new sum after a fee is paid.
public class ChurchMoneyWindow : iMoneyWindow
{
}
