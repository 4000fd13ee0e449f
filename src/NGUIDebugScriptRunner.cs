/*
 * Steps a loaded instruction array one state per Update call. FETCH moves the pointer and loads an
 * instruction, and RUN executes it. An instruction that cannot finish in RUN moves to CONTINUE,
 * which is retried every frame until it is done. Running off either end of the array leads to END,
 * which stops the runner; the END instruction stops it directly. Update does nothing until both
 * Load and Run have been called, and the array is held by reference.
 */
using UnityEngine;

public class NGUIDebugScriptRunner {

    public enum Status {
        STOP,
        FETCH,
        RUN,
        CONTINUE,
        END
    }

    private const int addOneList = 1;
    
    private Status   srStatus;
    private int      listPtr;
    private NGUIDebugScript[] scriptList;
    private NGUIDebugScript current;
    private bool     isRunning;
    /// <summary>
    /// Pending relative jump set by BRA or CBRA and consumed by the next Fetch. It counts from the
    /// branch itself, so a BRA at index 5 with offset -2 fetches index 3, while an offset of 0
    /// simply falls through to index 6.
    /// </summary>
    private int      addBra;

    public NGUIDebugScriptRunner() {
    }

    public void Init() {
        srStatus = Status.STOP;
        isRunning = false;
    }

    public void Term() {
    }

    public void Load(NGUIDebugScript[] srpt) {
        scriptList = srpt;
    }

    public void Run(int optValue = 0) {
        isRunning = true;
        srStatus = Status.FETCH;
        // Starts at -1 so the first Fetch steps to index 0.
        listPtr = -1;
        Debug.Log("NGUIScript:Run()");
    }

    public void Stop() {
        isRunning = false;
        srStatus = Status.STOP;
        Debug.Log("NGUIScript:Stop()");
    }
    
    public void Update() {

        if (!isRunning) {
            return;
        }

        if (scriptList == null) {
            return;
        }

        // Each instruction therefore costs at least two frames, one to fetch and one to run.
        switch (srStatus) {
        case Status.STOP:
            break;
        case Status.FETCH:
            if (Fetch()) {
                srStatus = Status.RUN;
            } else {
                srStatus = Status.END;
            }
            break;
        case Status.RUN:
            if (Runner()) {
                srStatus = Status.FETCH;
            } else {
                srStatus = Status.CONTINUE;
            }
            break;
        case Status.CONTINUE:
            if (Continue()) {
                srStatus = Status.FETCH;
            }
            break;
        case Status.END:
            isRunning = false;
            break;
        }
        
    }

    private bool Fetch() {
        bool truth = false;
        if (addBra != 0) {
            listPtr += addBra;
            addBra   = 0;
        } else {
            listPtr += addOneList;
        }
        // A pointer below zero or past the end clears current and ends the run.
        if (scriptList.Length > listPtr && listPtr >= 0) {
            current = scriptList[listPtr];
            truth = true;
        } else {
            current = null;
        }
        return truth;
    }

    /// <summary>
    /// Returns true when the instruction has finished. WAIT waits until ope0(0) is nonzero, and SMC
    /// waits until getGameObj returns an object, which then receives OnClick. An unlisted type
    /// returns false and completes on the next frame through Continue's default case.
    /// </summary>
    private bool Runner() {
        bool tougo = false;
        switch (current.type) {
        case ISDS.NOP:
            tougo = true;
            break;
        case ISDS.END:
            isRunning = false;
            tougo = true;
            break;
        case ISDS.WAIT:
            if (current.ope0(0) != 0) {
                tougo = true;
            }
            break;
        case ISDS.BRA:
            addBra = current.value0;
            tougo = true;
            break;
        case ISDS.CBRA:
            if (current.ope0(0) != 0) {
                addBra = current.value0;
            } else {
                addBra = current.value1;
            }
            tougo = true;
            break;
        case ISDS.SMC:
            GameObject gobj = current.getGameObj();
            if (gobj != null) {
                gobj.SendMessage("OnClick");
                tougo = true;
            }
            break;
        }
        
        return tougo;
    }

    private bool Continue() {
        bool tougo = false;

        switch (current.type) {
        case ISDS.END:
            isRunning = false;
            tougo = true;
            break;
        case ISDS.WAIT:
            if (current.ope0(0) != 0) {
                tougo = true;
            }
            break;
        case ISDS.SMC:
            GameObject gobj = current.getGameObj();
            if (gobj != null) {
                gobj.SendMessage("OnClick");
                tougo = true;
            }
            break;
        default:
            tougo = true;
            break;
        }
        
        return tougo;
    }

}
