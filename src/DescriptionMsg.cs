/// <summary>
/// Fills CMessage objects with description text for items, spells, abilities, tactics, alchemy pot
/// results and the collected-item list. Most public methods write strings and numbers into numbered
/// tag slots of the given CMessage. They then call ApplyTagToCMessage with a message id, either
/// directly or through a Common helper, and that call builds the final text from the slots.
/// SetItemDescription fills the shared item string slots. GetCharacterParam reads a party member's
/// stat twice, once with -1 and once with an item, so SetTagColor2CMessage can color the change.
/// Collection-list phrases are built in a separate CMessage backed by TempMessageControl and
/// returned as plain strings.
/// </summary>
public static class DescriptionMsg
{
    /// <summary>
    /// Why an alchemy pot item cannot be made. GetMsgIdAlchemyPotReason maps each value to an
    /// offset that callers add to 0xea60 (60000) to pick the reason text. Only MissingMaterial gets
    /// its own color tag.
    /// </summary>
    public enum AlchemyPot_CantCreateReason
    {
        MissingMaterial,
        UnknownMaterial,
        DontFit
    }

    /// <summary>
    /// Creates a CMessage that renders into label, loads the common message buffer and turns on
    /// icon-free position mode. It then sets the label's line width. The other public methods fill
    /// the CMessage it returns.
    /// </summary>
    public static CMessage AddLabel(UILabel label)
    {
        CMessage cmessage = new CMessage(new UILabelMessageControl { TargetLabel = label });
        cmessage.SetBuff(MessageManager.GetCommonMsg());
        cmessage.IsIconFreePosMode = true;
        AdjustLabelWidth(label);
        return cmessage;
    }

    /// <summary>
    /// The USA and FRA language codes get a line width of 470; every other language code gets 500.
    /// </summary>
    private static void AdjustLabelWidth(UILabel label)
    {
        eDQ_LANG_CODE code = lang_func.GetLanguageCode();
        if ((code == eDQ_LANG_CODE.LANG_USA) || (code == eDQ_LANG_CODE.LANG_FRA))
        {
            label.lineWidth = 470;
        }
        else
        {
            label.lineWidth = 500;
        }
    }

    /// <summary>
    /// String slot 0 holds the description for aiType, rendered with message 60200, the same id
    /// CommonOnlyItemDescription uses.
    /// </summary>
    public static void Tactics(CMessage cmsg, PLAYER_AI_TYPE aiType)
    {
        string battleTacticsDescpriton = MsgUtility.GetBattleTacticsDescpriton(aiType);
        SetTagStringCMessage(cmsg, 0, battleTacticsDescpriton);
        ApplyTagToCMessage(cmsg, 60200);
    }

    /// <summary>
    /// Puts common message 60263 into string slot 0 and renders message 60201, the same id the
    /// reason overloads use.
    /// </summary>
    public static void AlchemyPot(CMessage cmsg, short itemNo)
    {
        string commonMsgBody = MessageManager.GetCommonMsgBody(60263, true);
        SetTagStringCMessage(cmsg, 0, commonMsgBody);
        ApplyTagToCMessage(cmsg, 60201);
    }

    /// <summary>
    /// Slot 0 gets the item's description line and slot 1 the reason text; for MissingMaterial the
    /// offset 261 gives message 60000 + 261 = 60261. Tag 0 takes one color tag for MissingMaterial
    /// and another for the other two reasons. All of this is set before ApplyTagToCMessage builds
    /// the text.
    /// </summary>
    public static void AlchemyPot(CMessage cmsg, short itemNo, AlchemyPot_CantCreateReason reason)
    {
        string itemDescriptionLine = MsgUtility.GetItemDescriptionLine(itemNo);
        SetTagStringCMessage(cmsg, 0, itemDescriptionLine);
        string commonMsgBody = MessageManager.GetCommonMsgBody(0xea60 + GetMsgIdAlchemyPotReason(reason), true);
        SetTagStringCMessage(cmsg, 1, commonMsgBody);
        if (reason == AlchemyPot_CantCreateReason.MissingMaterial)
        {
            cmsg.SetTagColor2(0, "[FF0000]");
        }
        else
        {
            cmsg.SetTagColor2(0, "[FFB300]");
        }
        ApplyTagToCMessage(cmsg, 60201);
    }

    /// <summary>
    /// Same steps as the item overload, except that string slot 0 holds common message 60263 in
    /// place of an item description.
    /// </summary>
    public static void AlchemyPot(CMessage cmsg, AlchemyPot_CantCreateReason reason)
    {
        string commonMsgBody = MessageManager.GetCommonMsgBody(60263, true);
        SetTagStringCMessage(cmsg, 0, commonMsgBody);
        string str2 = MessageManager.GetCommonMsgBody(0xea60 + GetMsgIdAlchemyPotReason(reason), true);
        SetTagStringCMessage(cmsg, 1, str2);
        if (reason == AlchemyPot_CantCreateReason.MissingMaterial)
        {
            cmsg.SetTagColor2(0, "[FF0000]");
        }
        else
        {
            cmsg.SetTagColor2(0, "[FFB300]");
        }
        ApplyTagToCMessage(cmsg, 60201);
    }

    /// <summary>
    /// The reason text is looked up by party order, so unitId is first converted with
    /// GetOrderByUnitID. String slot 0 holds the ability description and slot 1 the reason.
    /// </summary>
    public static void AbilityCatNotUse(CMessage cmsg, ACTION_LIST_E actionId, int unitId)
    {
        SetTagStringCMessage(cmsg, 0, MsgUtility.GetAbilityDescpritonString(actionId));
        int orderByUnitID = GUIUtility.GetOrderByUnitID(unitId);
        SetTagStringCMessage(cmsg, 1, MsgUtility.GetCantUseAbilityReasonString(orderByUnitID, actionId));
        ApplyTagToCMessage(cmsg, 60201);
    }

    public static void ItemInBag(CMessage cmsg, short itemNo)
    {
        CommonItemItselfParam(cmsg, itemNo, false);
    }

    /// <summary>
    /// Pass variants use name mode, so string slot 0 shows the item name in place of its
    /// description line.
    /// </summary>
    public static void ItemPass(CMessage cmsg, short itemNo)
    {
        CommonItemItselfParam(cmsg, itemNo, true);
    }

    public static void ItemInAlchemyPot(CMessage cmsg, short itemNo)
    {
        CommonItemItselfParam(cmsg, itemNo, false);
    }

    public static void ItemBuy(CMessage cmsg, short itemNo)
    {
        CommonItemItselfParam(cmsg, itemNo, false);
    }

    /// <summary>
    /// CommonItemItselfParamPrice puts the price in value slot 1 and the item's own value in slot 0
    /// but does not render. Message 63060 here, and 63560 in the casino variant, turns those slots
    /// into text.
    /// </summary>
    public static void ItemBuyPass(CMessage cmsg, short itemNo, int buyNum)
    {
        CommonItemItselfParamPrice(cmsg, itemNo, buyNum);
        ApplyTagToCMessage(cmsg, 63060);
    }

    public static void ItemCasinoShopPass(CMessage cmsg, short itemNo, int coinNum)
    {
        CommonItemItselfParamPrice(cmsg, itemNo, coinNum);
        ApplyTagToCMessage(cmsg, 63560);
    }

    public static void ItemHaveEquip(CMessage cmsg, short itemNo, int unitId)
    {
        CommonItemCharaParam(cmsg, itemNo, unitId, false);
        ApplyTagToCMessage(cmsg, 60203);
    }

    public static void ItemPassEquip(CMessage cmsg, short itemNo, int unitId)
    {
        CommonItemCharaParam(cmsg, itemNo, unitId, true);
        ApplyTagToCMessage(cmsg, 60203);
    }

    /// <summary>
    /// The price uses value slot 1 because CommonItemCharaParam writes the member's stat into slot
    /// 0.
    /// </summary>
    public static void ItemBuyPassEquip(CMessage cmsg, short itemNo, int buyNum, int unitId)
    {
        SetTagValueCMessage(cmsg, 1, buyNum);
        CommonItemCharaParam(cmsg, itemNo, unitId, true);
        ApplyTagToCMessage(cmsg, 63061);
    }

    public static void ItemCasinoShopPassEquip(CMessage cmsg, short itemNo, int coinNum, int unitId)
    {
        SetTagValueCMessage(cmsg, 1, coinNum);
        CommonItemCharaParam(cmsg, itemNo, unitId, true);
        ApplyTagToCMessage(cmsg, 63563);
    }

    public static void ItemHaveCanEquip(CMessage cmsg, short itemNo, int unitId)
    {
        CommonItemCharaParamChange(cmsg, itemNo, unitId, false);
    }

    public static void ItemPassCanEquip(CMessage cmsg, short itemNo, int unitId)
    {
        CommonItemCharaParamChange(cmsg, itemNo, unitId, true);
    }

    /// <summary>
    /// Value slot 2 holds the price, and slots 0 and 1 hold the member's stat read with -1 and with
    /// itemNo. Tag 0 is colored by comparing the two readings: 30 then 42 picks the rising tag, and
    /// 42 then 30 picks the falling one. These are the steps of CommonItemCharaParamChange plus the
    /// price slot, rendered with message 63062.
    /// </summary>
    public static void ItemBuyPassCanEquip(CMessage cmsg, short itemNo, int buyNum, int unitId)
    {
        SetItemDescription(cmsg, itemNo, true);
        SetTagValueCMessage(cmsg, 2, buyNum);
        int characterParam = GetCharacterParam(unitId, GetParamCategoryFromItem(itemNo), -1);
        int num2 = GetCharacterParam(unitId, GetParamCategoryFromItem(itemNo), itemNo);
        SetTagValueCMessage(cmsg, 0, characterParam);
        SetTagValueCMessage(cmsg, 1, num2);
        SetTagColor2CMessage(cmsg, 0, characterParam, num2);
        ApplyTagToCMessage(cmsg, 63062);
    }

    public static void ItemCasinoShopPassCanEquip(CMessage cmsg, short itemNo, int coinNum, int unitId)
    {
        SetItemDescription(cmsg, itemNo, true);
        SetTagValueCMessage(cmsg, 2, coinNum);
        int characterParam = GetCharacterParam(unitId, GetParamCategoryFromItem(itemNo), -1);
        int num2 = GetCharacterParam(unitId, GetParamCategoryFromItem(itemNo), itemNo);
        SetTagValueCMessage(cmsg, 0, characterParam);
        SetTagValueCMessage(cmsg, 1, num2);
        SetTagColor2CMessage(cmsg, 0, characterParam, num2);
        ApplyTagToCMessage(cmsg, 63564);
    }

    public static void ItemHaveCanNotEquip(CMessage cmsg, short itemNo)
    {
        SetItemDescription(cmsg, itemNo, false);
        ApplyTagToCMessage(cmsg, 60205);
    }

    public static void ItemPassCanNotEquip(CMessage cmsg, short itemNo)
    {
        SetItemDescription(cmsg, itemNo, true);
        ApplyTagToCMessage(cmsg, 60205);
    }

    /// <summary>
    /// With no stat values in this case, the price takes value slot 0.
    /// </summary>
    public static void ItemBuyPassCanNotEquip(CMessage cmsg, short itemNo, int buyNum)
    {
        SetItemDescription(cmsg, itemNo, true);
        SetTagValueCMessage(cmsg, 0, buyNum);
        ApplyTagToCMessage(cmsg, 63063);
    }

    public static void ItemCasinoShopPassCanNotEquip(CMessage cmsg, short itemNo, int coinNum)
    {
        SetItemDescription(cmsg, itemNo, true);
        SetTagValueCMessage(cmsg, 0, coinNum);
        ApplyTagToCMessage(cmsg, 63565);
    }

    public static void ItemPrecious(CMessage cmsg, short itemNo)
    {
        CommonItemPrecious(cmsg, itemNo, false);
    }

    public static void ItemPreciousPass(CMessage cmsg, short itemNo)
    {
        CommonItemPrecious(cmsg, itemNo, true);
    }

    public static void ItemPreciousAlchemyPot(CMessage cmsg, short itemNo)
    {
        CommonItemPrecious(cmsg, itemNo, false);
    }

    public static void ItemPreciousBuy(CMessage cmsg, short itemNo)
    {
        CommonItemPrecious(cmsg, itemNo, false);
    }

    /// <summary>
    /// buyCount goes into value slot 0 and buyNum into slot 1 for message 63064. The casino
    /// overload below uses the coin amount and message 63566.
    /// </summary>
    public static void ItemPreciousBuy(CMessage cmsg, short itemNo, int buyCount, int buyNum)
    {
        SetItemDescription(cmsg, itemNo, true);
        SetTagValueCMessage(cmsg, 0, buyCount);
        SetTagValueCMessage(cmsg, 1, buyNum);
        ApplyTagToCMessage(cmsg, 63064);
    }

    public static void ItemPreciousCasinoShop(CMessage cmsg, short itemNo, int buyCount, int coinNum)
    {
        SetItemDescription(cmsg, itemNo, true);
        SetTagValueCMessage(cmsg, 0, buyCount);
        SetTagValueCMessage(cmsg, 1, coinNum);
        ApplyTagToCMessage(cmsg, 63566);
    }

    public static void Spell(CMessage cmsg, ACTION_LIST_E actionId, int unitId)
    {
        eSpellAndAbilitySubInfo none = eSpellAndAbilitySubInfo.None;
        // For MAHOAGERU, current MP of 0 or less switches to the InvalidMahoageru text (60209)
        // instead of the plain one (60207).
        if ((actionId == ACTION_LIST_E.MAHOAGERU) && (dq_main.SaveData.UserData.GetMp(unitId, GETUSER_PARAM.GETUSER_PARAM_NOW) <= 0))
        {
            none = eSpellAndAbilitySubInfo.InvalidMahoageru;
        }
        CommonSpellAndAbility(cmsg, actionId, unitId, none, MsgUtility.GetSpellDescpriton(actionId));
    }

    public static void Ability(CMessage cmsg, ACTION_LIST_E actionId, int unitId)
    {
        CommonSpellAndAbility(cmsg, actionId, unitId, eSpellAndAbilitySubInfo.None, MsgUtility.GetAbilityDescpritonString(actionId));
    }

    /// <summary>
    /// Both MP-shortage variants pick message 60208 through InsufficientMP.
    /// </summary>
    public static void SpellMpNotEnough(CMessage cmsg, ACTION_LIST_E actionId, int unitId)
    {
        CommonSpellAndAbility(cmsg, actionId, unitId, eSpellAndAbilitySubInfo.InsufficientMP, MsgUtility.GetSpellDescpriton(actionId));
    }

    public static void AbilityMpNotEnough(CMessage cmsg, ACTION_LIST_E actionId, int unitId)
    {
        CommonSpellAndAbility(cmsg, actionId, unitId, eSpellAndAbilitySubInfo.InsufficientMP, MsgUtility.GetAbilityDescpritonString(actionId));
    }

    /// <summary>
    /// String slot 0 holds the description, slot 1 the effect-value phrase and slot 2 the names of
    /// members who can equip the item. Slots 1 and 2 receive empty strings when nothing qualifies.
    /// </summary>
    public static void CollectItemList(CMessage cmsg, short itemNo)
    {
        string itemDescriptionLine = MsgUtility.GetItemDescriptionLine(itemNo);
        SetTagStringCMessage(cmsg, 0, itemDescriptionLine);
        string collectItemParam = GetCollectItemParam(itemNo);
        SetTagStringCMessage(cmsg, 1, collectItemParam);
        string collectEquipMemberText = GetCollectEquipMemberText(itemNo);
        SetTagStringCMessage(cmsg, 2, collectEquipMemberText);
        ApplyTagToCMessage(cmsg, 61862);
    }

    public static void CollectItemListPrecious(CMessage cmsg, short itemNo)
    {
        CommonOnlyItemDescription(cmsg, itemNo);
    }

    /// <summary>
    /// Renders into a throwaway CMessage backed by TempMessageControl and returns the first entry
    /// of its Text, so the caller can insert the result as a plain string.
    /// </summary>
    private static string GetCollectItemParam(short itemNo)
    {
        TempMessageControl control = new TempMessageControl();
        CMessage cmsg = new CMessage(control);
        cmsg.SetBuff(MessageManager.GetCommonMsg());
        ITEM_EFFECT_VALUE item_effective_value = itemdata.GetItemEffectiveValue(itemNo);
        int[] numArray = new int[] { item_effective_value.value[0], item_effective_value.value[1], item_effective_value.value[2], item_effective_value.value[3] };
        int index = 0;
        // Only positive values are kept, packed into consecutive slots. Slot 0's value is also
        // kept for effect type 5 even when it is not positive. Example: values {0, 5, 0, 3} put 5
        // into slot 0 with label 60238 and 3 into slot 1 with label 60240, leaving index at 2.
        for (int i = 0; i < 4; i++)
        {
            if ((numArray[i] > 0) || ((i == 0) && (item_effective_value.type == 5)))
            {
                SetTagValueCMessage(cmsg, index, numArray[i]);
                string str = MessageManager.GetCommonMsgBody(60237 + i, true);
                SetTagStringCMessage(cmsg, index, str);
                index++;
            }
        }
        // When no value was kept, an empty string is returned. Otherwise the message id grows with
        // the count, so index 2 gives 61863 + 1 = 61864.
        if (index == 0)
        {
            return string.Empty;
        }
        ApplyTagToCMessage(cmsg, 61863 + (index - 1));
        return control.Text[0];
    }

    private static string GetCollectEquipMemberText(short itemNo)
    {
        TempMessageControl control = new TempMessageControl();
        CMessage cmsg = new CMessage(control);
        cmsg.SetBuff(MessageManager.GetCommonMsg());
        int charMax = user_param.CheckNowPartyExistNum();
        int num = 0;
        // The first pass only counts members for whom CheckEquipItemChara is nonzero. No names are
        // rendered when the count is zero, and the second pass writes the names into consecutive
        // string slots.
        for (int i = 0; i < charMax; i++)
        {
            int unitID = GUIUtility.GetUnitIDByOrder(i);
            if (itemdata.CheckEquipItemChara(itemNo, unitID) != 0)
            {
                num++;
            }
        }
        if (num >= 1)
        {
            num = 0;
            for (int j = 0; j < charMax; j++)
            {
                int num4 = GUIUtility.GetUnitIDByOrder(j);
                if (itemdata.CheckEquipItemChara(itemNo, num4) != 0)
                {
                    SetTagStringCMessage(cmsg, num, GUIUtility.GetNameByUnitID(num4));
                    num++;
                }
            }
            // The message id follows the name count: three members give 61865 + 2 = 61867.
            ApplyTagToCMessage(cmsg, 61865 + (num - 1));
        }
        else
        {
            return string.Empty;
        }
        return control.Text[0];
    }

    private static void CommonSpellAndAbility(CMessage cmsg, ACTION_LIST_E actionId, int unitId, eSpellAndAbilitySubInfo subInfo, string description)
    {
        int num;
        // subInfo picks the offset from 60000: None gives 60207, InsufficientMP gives 60208 and
        // InvalidMahoageru gives 60209.
        switch (subInfo)
        {
            case eSpellAndAbilitySubInfo.InsufficientMP:
                num = 0xd0;
                break;

            case eSpellAndAbilitySubInfo.InvalidMahoageru:
                num = 0xd1;
                break;

            default:
                num = 0xcf;
                break;
        }

        ACTION_DATA action_data = btl_act.bactGetActionData(actionId);
        // Value slot 0 shows the MP cost that GetUseMp computes for this unit from the action's
        // usedMP.
        int num2 = MagicSpellUtility.GetUseMp(unitId, action_data.usedMP);
        // A cost of exactly 1000 (0x3e8) is displayed as 0.
        if (num2 == 0x3e8)
        {
            num2 = 0;
        }
        SetTagValueCMessage(cmsg, 0, num2);
        int msgId = 0xea60 + num;
        SetTagStringCMessage(cmsg, 0, description);
        ApplyTagToCMessage(cmsg, msgId);
    }

    private static void CommonOnlyItemDescription(CMessage cmsg, short itemNo)
    {
        string itemDescriptionLine = MsgUtility.GetItemDescriptionLine(itemNo);
        SetTagStringCMessage(cmsg, 0, itemDescriptionLine);
        ApplyTagToCMessage(cmsg, 60200);
    }

    /// <summary>
    /// Value slot 0 holds the item's value from GetItemValue, rendered with message 60202.
    /// </summary>
    private static void CommonItemItselfParam(CMessage cmsg, short itemNo, bool isNameMode = false)
    {
        SetItemDescription(cmsg, itemNo, isNameMode);
        int cost;
        itemdata.GetItemValue(itemNo, out cost);
        SetTagValueCMessage(cmsg, 0, cost);
        ApplyTagToCMessage(cmsg, 60202);
    }

    /// <summary>
    /// Sets the slots but leaves rendering to the caller, which chooses the message id.
    /// </summary>
    private static void CommonItemItselfParamPrice(CMessage cmsg, short itemNo, int price)
    {
        SetItemDescription(cmsg, itemNo, true);
        SetTagValueCMessage(cmsg, 1, price);
        int cost;
        itemdata.GetItemValue(itemNo, out cost);
        SetTagValueCMessage(cmsg, 0, cost);
    }

    /// <summary>
    /// Reads the stat twice, with -1 and with itemNo, and the pair feeds value slots 0 and 1 and
    /// the color of tag 0.
    /// </summary>
    private static void CommonItemCharaParamChange(CMessage cmsg, short itemNo, int unitId, bool isNameMode = false)
    {
        SetItemDescription(cmsg, itemNo, isNameMode);
        int characterParam = GetCharacterParam(unitId, GetParamCategoryFromItem(itemNo), -1);
        int num2 = GetCharacterParam(unitId, GetParamCategoryFromItem(itemNo), itemNo);
        SetTagValueCMessage(cmsg, 0, characterParam);
        SetTagValueCMessage(cmsg, 1, num2);
        SetTagColor2CMessage(cmsg, 0, characterParam, num2);
        ApplyTagToCMessage(cmsg, 60204);
    }

    /// <summary>
    /// Writes only the -1 reading into value slot 0 and does not render; callers apply their own
    /// message id.
    /// </summary>
    private static void CommonItemCharaParam(CMessage cmsg, short itemNo, int unitId, bool isNameMode = false)
    {
        SetItemDescription(cmsg, itemNo, isNameMode);
        int characterParam = GetCharacterParam(unitId, GetParamCategoryFromItem(itemNo), -1);
        SetTagValueCMessage(cmsg, 0, characterParam);
    }

    private static void CommonItemPrecious(CMessage cmsg, short itemNo, bool isNameMode = false)
    {
        SetItemDescription(cmsg, itemNo, isNameMode);
        ApplyTagToCMessage(cmsg, 60206);
    }

    /// <summary>
    /// String slots 0, 1 and 2 get the description (or the item name in name mode), the category
    /// name and the sub-comment. Callers therefore put prices and stats into value slots.
    /// </summary>
    private static void SetItemDescription(CMessage cmsg, short itemNo, bool isNameMode = false)
    {
        string itemDescriptionLine = MsgUtility.GetItemDescriptionLine(itemNo);
        string itemCategoryName = GetItemCategoryName(itemNo);
        string str3 = string.Empty;
        itemdata.GetItemSubCommentString2(itemNo, ref str3);
        if (isNameMode)
        {
            itemDescriptionLine = MsgUtility.GetNameStringForItem(itemNo);
        }
        SetTagStringCMessage(cmsg, 0, itemDescriptionLine);
        SetTagStringCMessage(cmsg, 1, itemCategoryName);
        SetTagStringCMessage(cmsg, 2, str3);
    }

    /// <summary>
    /// Maps the category to GetCharaParamOne arguments and passes eqiupItem through, which lets
    /// callers get one reading with -1 and one with an item number. The Hp, Mp, MaxHp and MaxMp
    /// cases ignore eqiupItem. Error and any unlisted category return -1.
    /// </summary>
    private static int GetCharacterParam(int unitId, ParamCategory status, int eqiupItem = -1)
    {
        switch (status)
        {
            case ParamCategory.BasicPower:
                return dq_main.SaveData.UserData.GetCharaParamOne(unitId, 0, 0, eqiupItem);

            case ParamCategory.BasicDefense:
                return dq_main.SaveData.UserData.GetCharaParamOne(unitId, 2, 0, eqiupItem);

            case ParamCategory.Power:
                return dq_main.SaveData.UserData.GetCharaParamOne(unitId, 0, 1, eqiupItem);

            case ParamCategory.Defence:
                return dq_main.SaveData.UserData.GetCharaParamOne(unitId, 2, 1, eqiupItem);

            case ParamCategory.Speed:
                return dq_main.SaveData.UserData.GetCharaParamOne(unitId, 1, 1, eqiupItem);

            case ParamCategory.Wizdom:
                return dq_main.SaveData.UserData.GetCharaParamOne(unitId, 3, 1, eqiupItem);

            case ParamCategory.Hp:
                return dq_main.SaveData.UserData.GetHp(unitId, GETUSER_PARAM.GETUSER_PARAM_NOW);

            case ParamCategory.Mp:
                return dq_main.SaveData.UserData.GetMp(unitId, GETUSER_PARAM.GETUSER_PARAM_NOW);

            case ParamCategory.MaxHp:
                return dq_main.SaveData.UserData.GetHpMax(unitId);

            case ParamCategory.MaxMp:
                return dq_main.SaveData.UserData.GetMpMax(unitId);
        }
        return -1;
    }

    /// <summary>
    /// Only the ATK, DEF, SPD and IQ sub-comment types map to a category. Any other type gives
    /// Error, for which GetCharacterParam returns -1.
    /// </summary>
    private static ParamCategory GetParamCategoryFromItem(short itemNo)
    {
        switch ((ITEMSUBCOMMENT_TYPE)itemdata.GetItemMesInfo(itemNo).type)
        {
            case ITEMSUBCOMMENT_TYPE.ITEMSUBCOMMENT_TYPE_ATK:
                return ParamCategory.Power;

            case ITEMSUBCOMMENT_TYPE.ITEMSUBCOMMENT_TYPE_DEF:
                return ParamCategory.Defence;

            case ITEMSUBCOMMENT_TYPE.ITEMSUBCOMMENT_TYPE_SPD:
                return ParamCategory.Speed;

            case ITEMSUBCOMMENT_TYPE.ITEMSUBCOMMENT_TYPE_IQ:
                return ParamCategory.Wizdom;
        }
        return ParamCategory.Error;
    }

    /// <summary>
    /// Item type 1 passes 1 as the last argument of GetItemTypeString; every other type passes 0.
    /// </summary>
    private static string GetItemCategoryName(short itemNo)
    {
        string result = string.Empty;
        if (itemdata.GetItemType(itemNo) == 1)
        {
            itemdata.GetItemTypeString(itemNo, ref result, 1);
        }
        else
        {
            itemdata.GetItemTypeString(itemNo, ref result, 0);
        }
        return result;
    }

    /// <summary>
    /// Returns an offset that callers add to 60000; a value outside the three cases yields 0.
    /// </summary>
    private static int GetMsgIdAlchemyPotReason(AlchemyPot_CantCreateReason reason)
    {
        int num = 0;
        switch (reason)
        {
            case AlchemyPot_CantCreateReason.MissingMaterial:
                return 261;

            case AlchemyPot_CantCreateReason.UnknownMaterial:
                return 262;

            case AlchemyPot_CantCreateReason.DontFit:
                return 264;
        }
        return num;
    }

    private static void SetTagStringCMessage(CMessage cmsg, int no, string str)
    {
        cmsg.SetStr(no, str);
    }

    private static void SetTagValueCMessage(CMessage cmsg, int no, int val)
    {
        cmsg.SetValue(no, val, 0);
    }

    /// <summary>
    /// MakeMesWin builds the text from msgId and the tags set so far, so every slot must be filled
    /// before this call. A ScriptAssertException is logged as a warning and not rethrown, so the
    /// caller carries on.
    /// </summary>
    private static void ApplyTagToCMessage(CMessage cmsg, int msgId)
    {
        try
        {
            cmsg.MakeMesWin(msgId);
            cmsg.SetIconFontDisp(true, false);
        }
        catch (ScriptAssertException exception)
        {
            UnityEngine.Debug.LogWarning(exception.Message);
        }
    }

    /// <summary>
    /// Compares the before and after readings: a rise and a fall get different color tags, and
    /// equal values get "[=]".
    /// </summary>
    private static void SetTagColor2CMessage(CMessage cmsg, int no, int beforeParam, int afterParam)
    {
        string str;
        if (beforeParam < afterParam)
        {
            str = "[90ff90]";
        }
        else if (beforeParam > afterParam)
        {
            str = "[ff4444]";
        }
        else
        {
            str = "[=]";
        }
        cmsg.SetTagColor2(no, str);
    }

    private enum ParamCategory
    {
        Error,
        BasicPower,
        BasicDefense,
        Power,
        Defence,
        Speed,
        Wizdom,
        Hp,
        Mp,
        MaxHp,
        MaxMp
    }

    /// <summary>
    /// Selects which of the three messages CommonSpellAndAbility renders.
    /// </summary>
    private enum eSpellAndAbilitySubInfo
    {
        None,
        InsufficientMP,
        InvalidMahoageru
    }
}
