/*
 * Holds one recipe record: a result item, three materials, and four hint level and hint id slots.
 */
using UnityEngine;

public class DQ_RECIPE_INFO : CppClass
{
    public short item;
    public short[] material = new short[3];
    public int walk;
    public int[] dmy = new int[2];
    public short[] hint_level = new short[4];
    public short[] hint_id = new short[4];
    public int no;
}
