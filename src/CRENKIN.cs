// Alchemy pot work of the console layer (the pot's state lives in CRenkinData of the save data).
public class CRENKIN : CppClass
{
}
