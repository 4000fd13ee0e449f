/*
 * Base for components that relay NGUI input to target; OnBlockInput passes block requests to the
 * counter that subclasses check before relaying.
 */
using UnityEngine;

public class RelayMessageBase : MonoBehaviour
{
    public GameObject target;

    protected UIBlockInputCounter mBlockInputCounter;

    protected void OnBlockInput(bool block)
    {
        mBlockInputCounter.Block(block);
    }
}
