public class mgCStack : mgCMemory
{
}
