/*
 * Base component forwarding OnDestroy to an overridable OnDestroyInner hook.
 */
using UnityEngine;

public class GameInputEvent : MonoBehaviour
{
    private void OnDestroy()
    {
        this.OnDestroyInner();
    }

    protected virtual void OnDestroyInner()
    {
    }
}
