// What a menu key function is given.
public class MKEY_FUNC_ARG
{
}
