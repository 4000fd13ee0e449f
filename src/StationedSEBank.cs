/*
 * Keeps a fixed bank of five StationedSe slots and a count, bankNum, of those in use. Initialize
 * resets every slot and zeroes the count, while ClearSeBank clears only the first bankNum slots.
 */
using UnityEngine;

public class StationedSeBank : MonoBehaviour
{
    public const int STATIONED_SE_BANK_MAX = 5;

    public int bankNum;
    public StationedSe[] bank = new StationedSe[ STATIONED_SE_BANK_MAX ];
    
    public void Initialize() {
        for( int i=0; i<STATIONED_SE_BANK_MAX; ++i ) {
            this.bank[ i ].Initialize();
        }
        bankNum = 0;
    }

    public void ClearSeBank() {
        for( int i=0; i<this.bankNum; ++i ) {
            this.bank[ i ].ClearSe();
        }
        this.bankNum = 0;
    }
}
