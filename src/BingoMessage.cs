/*
 * Fills the bingo message panel. Start registers the five labels with a LabelMsgDictionary. Each
 * public Set method then picks one of two layouts: the center bar with the coin and bet lines and
 * a status line below, or the bar hidden with one large line. It writes numbered messages whose
 * placeholders are filled from the given values. Every Set method relies on Start having run
 * first, because the dictionary is created there.
 */
using UnityEngine;

public class BingoMessage : MonoBehaviour
{
    public UISprite _frameSprite;
    public UISprite _centerBarSprite;
    public UILabel _upperLabel;
    public UILabel _lowerLabel;
    public UILabel _bigLabel;
    public UILabel _coinLabel;
    public UILabel _betLabel;
    
    /// <summary>
    /// Created in Start and null until then.
    /// </summary>
    LabelMsgDictionary _labelMsgDic;
    
    #region MonoBehaviour methods
    
    void Start()
    {
        _labelMsgDic = new LabelMsgDictionary();

        _labelMsgDic.AddLabel(_upperLabel);
        _labelMsgDic.AddLabel(_lowerLabel);
        _labelMsgDic.AddLabel(_bigLabel);
        _labelMsgDic.AddLabel(_coinLabel);
        _labelMsgDic.AddLabel(_betLabel);
    }
    
    #endregion

    public void SetBetAndStartMessage(int coin, int bet)
    {
        SetCenterBarDisp(true);
        SetCoinAndBetMessage(coin, bet);

        _labelMsgDic.SetText(_lowerLabel, 63911);
    }

    public void SetBetMessage(int coin, int bet)
    {
        SetCenterBarDisp(true);
        SetCoinAndBetMessage(coin, bet);

        _lowerLabel.text = string.Empty;
    }

    public void SetBallNoMessage(int count, int ballNo, int coin, int bet)
    {
        SetCenterBarDisp(true);
        SetCoinAndBetMessage(coin, bet);

        _labelMsgDic.SetUseReplaceTag(_lowerLabel, true);
        _labelMsgDic.GetMessage(_lowerLabel).SetValue(0, ballNo);

        // The message number steps with count: count 1 gives 63912 and count 3 gives 63914. The
        // ball number fills value slot 0 of the lower label.
        _labelMsgDic.SetText(_lowerLabel, 63912 + (count-1) );

    }

    public void SetReachMessage(int reachNum, int coin, int bet)
    {
        SetCenterBarDisp(true);
        SetCoinAndBetMessage(coin, bet);

        // reachNum 1 gives 63922 and reachNum 2 gives 63923.
        _labelMsgDic.SetText(_lowerLabel, 
            63922 + (reachNum - 1));
        
    }

    public void SetNotHaveEnoughCoinMessage()
    {
        // Hiding the bar does not clear the big label, so the big label is written here and the
        // other four labels are emptied.
        SetCenterBarDisp(false);

        _labelMsgDic.SetText(_bigLabel, 63932);

        _upperLabel.text = string.Empty;
        _lowerLabel.text = string.Empty;
        _coinLabel.text = string.Empty;
        _betLabel.text = string.Empty;
    }

    public void SetCongratulationsMessage(int prize)
    {
        SetCenterBarDisp(false);

        _labelMsgDic.SetUseReplaceTag(_bigLabel, true);
        _labelMsgDic.GetMessage(_bigLabel).SetValue(0, prize);
        _labelMsgDic.SetText(_bigLabel, 63931);

        _upperLabel.text = string.Empty;
        _lowerLabel.text = string.Empty;
        _coinLabel.text = string.Empty;
        _betLabel.text = string.Empty;
    }

    public void SetLostMessage(int coin, int bet)
    {
        SetCenterBarDisp(true);
        SetCoinAndBetMessage(coin, bet);

        _labelMsgDic.SetText(_lowerLabel, 63925);
    }

    private void SetCenterBarDisp(bool disp)
    {
        _centerBarSprite.enabled = disp;

        // Showing the bar clears the big label so the two layouts never overlap. Hiding it leaves
        // the big label for the caller to fill.
        if(disp == true)
        {
            _bigLabel.text = string.Empty;
        }
    }

    /// <summary>
    /// Coin goes into value slot 0 of the coin label and bet into slot 1 of the bet label. Replace
    /// tags are switched on before SetText so that both values are substituted.
    /// </summary>
    private void SetCoinAndBetMessage(int coin, int bet)
    {
        _labelMsgDic.SetUseReplaceTag(_coinLabel, true);
        _labelMsgDic.GetMessage(_coinLabel).SetValue(0, coin);

        _labelMsgDic.SetUseReplaceTag(_betLabel, true);
        _labelMsgDic.GetMessage(_betLabel).SetValue(1, bet);

        _labelMsgDic.SetText(_upperLabel, 63900);
        _labelMsgDic.SetText(_coinLabel, 63901);
        _labelMsgDic.SetText(_betLabel, 63902);

    }
}
