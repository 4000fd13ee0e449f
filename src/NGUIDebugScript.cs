/*
 * Holds one instruction for NGUIDebugScriptRunner. type is the opcode, ope0 is the condition
 * polled with 0 by WAIT and CBRA, value0 and value1 are relative jump offsets, and getGameObj
 * supplies the target for SMC.
 */
using UnityEngine;

public class NGUIDebugScript {

    public ISDS type;
    public Operation ope0;
    public string str0;
    public int value0;
    public int value1;
    public OpeGameObject getGameObj;

    public NGUIDebugScript(ISDS isds, Operation ope) {
        type = isds;
        ope0 = ope;
        str0  = null;
        value0 = 0;
        getGameObj = null;
    }

    /// <summary>
    /// Clears every field first; valT is the offset CBRA takes when ope returns nonzero, and valF
    /// the one it takes otherwise.
    /// </summary>
    public NGUIDebugScript(ISDS isds, Operation ope, int valT, int valF) {
        Reset();
        type = isds;
        ope0 = ope;
        value0 = valT;
        value1 = valF;
    }

    public NGUIDebugScript(ISDS isds, OpeGameObject opeGO) {
        type = isds;
        ope0 = null;
        str0  = null;
        value0 = 0;
        getGameObj = opeGO;
    }

    public NGUIDebugScript(ISDS isds, int val) {
        type = isds;
        ope0 = null;
        str0  = null;
        value0 = val;
        getGameObj = null;
    }

    public NGUIDebugScript(ISDS isds) {
        type = isds;
        ope0 = null;
        str0  = null;
        value0 = 0;
        getGameObj = null;
    }

    public void Reset() {
        type   = ISDS.NOP;
        ope0   = null;
        str0   = null;
        value0 = 0;
        value1 = 0;
        getGameObj = null;
    }

}
