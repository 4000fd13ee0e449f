using UnityEngine;

/// <summary>
/// Global counted input lock. Each LockInput adds one and each UnlockInput removes one, and input
/// is reported as enabled again only once the count drops below one.
/// </summary>
public class NoColliderInput : MonoBehaviour {

    static int inputLockCount;

    private static bool blockInput = false;
    public static bool EnableInput {
        get {
            return !blockInput;
        }
        private set { }
    }

    /// <summary>
    /// input lock
    /// </summary>
    public static void LockInput() {
        blockInput = true;
        inputLockCount++;
    }

    /// <summary>
    /// Release input lock
    /// </summary>
    /// <returns>The number of locks</returns>
    public static int UnlockInput() { 
        // Extra unlocks are clamped, so the count never stays negative. For example, unlocking at
        // a count of 0 gives -1, which is reset to 0.
        inputLockCount--;

        if (inputLockCount < 1) {
            inputLockCount = 0;
            blockInput = false;
        }

        return inputLockCount;
    }
}
