/*
 * Tracks the item number each of four units wears in each of five equipment slots, and rebuilds
 * character models when the saved equipment no longer matches. LoadCheck compares save data with
 * equip_list, reads the file of each changed slot into load_stack, detaches what will be replaced
 * and records the new numbers. LoadStep is then called repeatedly: state 1 waits for the reads and
 * builds the weapon, shield and dress, and state 10 builds the battle motions when the weapon
 * change needs them. LoadEndCheck reports whether a load is still pending. load_stack and the
 * loadbg fields carry the pending load between these calls.
 */
using UnityEngine;

public class CEquipMan : CppClass
{
    public int load_mode;

    /// <summary>
    /// True when the current load uses background reads and false for synchronous reads; it comes
    /// from LoadCheck's bgload argument.
    /// </summary>
    public bool loadbg;

    /// <summary>
    /// Number of LoadStep calls to skip before polling the reads: 1 for a background load, 0 for a
    /// synchronous one.
    /// </summary>
    public sbyte loadbg_cancel_frm;

    /// <summary>
    /// LoadStep state: 0 is idle, 1 means equipment files are pending, 10 means battle motion files
    /// are pending.
    /// </summary>
    public sbyte loadbg_flag;

    /// <summary>
    /// Unit whose load LoadStep finishes. LoadInit sets it to -1 and Initialize sets it to 0.
    /// </summary>
    public sbyte loadbg_unit_id;

    /// <summary>
    /// Item number per unit (0 to 3) and slot (0 to 4). The attach and build calls treat slot 0 as
    /// the weapon, slot 1 as the dress and slot 2 as the shield, and values below 1 as nothing
    /// equipped.
    /// </summary>
    public short[,] equip_list = new short[4, 5];

    /// <summary>
    /// Sub-stack carved from the caller's stack in LoadCheck. Loaded files are packed into it one
    /// after another, and LoadStep clears it once they are built.
    /// </summary>
    public mgCStack load_stack = new mgCStack();

    /// <summary>
    /// Per-slot file buffer for the pending load; a null entry means that slot is not rebuilt.
    /// </summary>
    public FileBytePtr[] loadbg_buff = new FileBytePtr[5];

    /// <summary>
    /// Index 0 holds the battle-in motion file and index 1 the battle extension motion file.
    /// </summary>
    public FileBytePtr[] loadbg_mot = new FileBytePtr[4];

    public BytePtr load_addrress;

    /// <summary>
    /// Whether the character was active before its dress was torn down, so LoadStep can reactivate
    /// it.
    /// </summary>
    public bool active_check;

    /// <summary>
    /// Set when the weapon change also needs battle motion files reloaded, which sends LoadStep on
    /// to state 10.
    /// </summary>
    public bool loadbg_chngwep;

    /// <summary>
    /// Forces the shield file to load even on maps where IsNeedSheidMap is false. LoadInit clears
    /// it and LoadCheck sets it from need_shield.
    /// </summary>
    public bool equip_sheild_ext;

    /// <summary>
    /// The slot is derived from the item number. Items whose slot comes back negative, and units
    /// outside 0 to 3, are ignored.
    /// </summary>
    public void SetItemNo(int unit_id, int item_no)
    {
        if (unit_id < 0 || 3 < unit_id)
        {
            return;
        }
        int eqType = user_param.equip_type_convert2(item_no);
        if (eqType < 0)
        {
            return;
        }
        this.SetItemNo(unit_id, eqType, item_no);
    }

    /// <summary>
    /// Out-of-range units or slots are ignored rather than written.
    /// </summary>
    public void SetItemNo(int unit_id, int eq_type, int item_no)
    {
        if (unit_id < 0 || 3 < unit_id)
        {
            return;
        }
        if (eq_type < 0 || 5 <= eq_type)
        {
            return;
        }
        this.equip_list[unit_id, eq_type] = (short)item_no;
    }

    /// <summary>
    /// Only unit_id is range-checked here, so eq_type must already be 0 to 4.
    /// </summary>
    public void ResetItemNo(int unit_id, int eq_type)
    {
        if (unit_id < 0 || 3 < unit_id)
        {
            return;
        }
        this.equip_list[unit_id, eq_type] = 0;
    }

    /// <summary>
    /// No range checks here: both indices must be valid or the array access throws.
    /// </summary>
    public int GetItemNo(int unit_id, int eq_no)
    {
        return this.equip_list[unit_id, eq_no];
    }

    /// <summary>
    /// LoadCheck overwrites this flag with its need_shield argument.
    /// </summary>
    public void CmdBuildSheildFlg(bool flg)
    {
        this.equip_sheild_ext = flg;
    }

    /// <summary>
    /// Resets only the per-load state and buffers; equip_list and load_stack keep their contents.
    /// </summary>
    public void LoadInit()
    {
        this.loadbg = false;
        this.loadbg_flag = 0;
        this.loadbg_unit_id = -1;
        this.loadbg_chngwep = false;
        this.loadbg_cancel_frm = 0;
        this.equip_sheild_ext = false;
        for (int i = 0; i < 5; i++)
        {
            this.loadbg_buff[i] = (FileBytePtr)BytePtr.Null;
        }
        for (int j = 0; j < 4; j++)
        {
            this.loadbg_mot[j] = (FileBytePtr)BytePtr.Null;
        }
    }

    /// <summary>
    /// Only starts the loads and detaches old parts; the new parts are built later by LoadStep.
    /// </summary>
    public void LoadCheck(dqCScene scene, int unit_id, mgCStack stack, bool bgload, bool need_shield = false)
    {
        if (unit_id < 0 || 3 < unit_id)
        {
            return;
        }
        this.LoadInit();
        this.equip_sheild_ext = need_shield;
        // Indexed by loop position i, so the entries pair with the order of ___chk_type, not with
        // slot numbers.
        string[] fileFormats = new string[]
        {
            "item/{0}.chr",
            "item/{0}.chr",
            "chara/{0}.chr"
        };
        CPartyItemData partyItemData = dq_main.SaveData.UserData.PartyItemData;
        int[] equipItemNos = new int[5];
        partyItemData.GetEquipItemNoList(unit_id, equipItemNos);
        int loadCount = 0;
        this.loadbg_chngwep = false;
        this.loadbg = bgload;
        // load_stack takes over the caller's remaining free space, aligned to 64, and
        // load_addrress keeps that start.
        this.load_stack.SetBuffer(stack.GetAddress(), stack.GetRemain());
        this.load_stack.Align64();
        this.load_addrress = this.load_stack.GetAddress();
        if (this.loadbg)
        {
            // Any background read already in progress is broken off before new reads are queued.
            @file.BreakReadBG();
            @file.StartReadBG();
        }
        // The dress slot uses the value from CheckDressChange instead of the saved equipment.
        equipItemNos[1] = dq_mainchara.CheckDressChange(unit_id);
        for (int i = 0; i < dq_mainchara.___chk_type.Length; i++)
        {
            int chkType = dq_mainchara.___chk_type[i];
            int eq_type = chkType;
            int itemNo = this.GetItemNo(unit_id, eq_type);
            bool useSkinFile = false;
            // Only slots whose saved item differs from the recorded one are reloaded; itemNo is
            // the old, recorded item.
            if (equipItemNos[eq_type] != itemNo)
            {
                string path = string.Empty;
                dq_mainchara.GetWeaponFileName(ref path, unit_id, equipItemNos[eq_type], false);
                if (eq_type == 0)
                {
                    // Motions need reloading when the weapon equip type changes, for example from
                    // 3 to 4, or when old and new share type 5 or 11. Maps whose battle info is 0
                    // never reload them.
                    int wepEquipType = itemdata.GetWepEquipType(itemNo);
                    this.loadbg_chngwep = false;
                    if (itemdata.GetWepEquipType(equipItemNos[eq_type]) != wepEquipType)
                    {
                        this.loadbg_chngwep = true;
                    }
                    else if (wepEquipType == 5 || wepEquipType == 11)
                    {
                        this.loadbg_chngwep = true;
                    }
                    if (dq_mapinfo.GetMapBattleInfo(dq_mapjump.GetMainMapNo()) == 0)
                    {
                        this.loadbg_chngwep = false;
                    }
                }
                if (eq_type == 1)
                {
                    string newDress = string.Empty;
                    string oldDress = string.Empty;
                    // Units 1 and 3 never rebuild the dress, so loadbg_buff[1] stays null and
                    // equip_list keeps the old dress.
                    if (unit_id == 1)
                    {
                        continue;
                    }
                    if (unit_id == 3)
                    {
                        continue;
                    }
                    if (unit_id == 0)
                    {
                        dq_mainchara.GetDressFileName(ref newDress, unit_id, equipItemNos[eq_type]);
                        dq_mainchara.GetDressFileName(ref oldDress, unit_id, itemNo);
                    }
                    if (unit_id == 2)
                    {
                        dq_mainchara.GetDressFileName(ref newDress, unit_id, equipItemNos[eq_type]);
                        dq_mainchara.GetDressFileName(ref oldDress, unit_id, itemNo);
                    }
                    // Identical dress file names mean no rebuild, even though the item numbers
                    // differ.
                    if (newDress == oldDress)
                    {
                        continue;
                    }
                    // In battle, when bit 1 of the unit's chara data is set, the skin file name is
                    // used as a full path without the item or chara format.
                    if (dq_main.IsBattleMode(false) && (dq_battle.btlChrMan.GetCharaDataBit(unit_id) & 1L) != 0L)
                    {
                        btl_ext_func.GetSkinFileName(unit_id, "SKIN_HIGHTENSION", ref newDress);
                        useSkinFile = true;
                    }
                    path = newDress;
                }
                // Each file is placed at the current top of load_stack.
                this.loadbg_buff[eq_type] = (FileBytePtr)this.load_stack.GetAddress();
                // The shield slot loads only when equip_sheild_ext forces it or the map needs
                // shields; otherwise its buffer is null and nothing is rebuilt.
                if (eq_type != 2 || this.equip_sheild_ext || dq_mainchara.IsNeedSheidMap())
                {
                    string filePath;
                    if (!useSkinFile)
                    {
                        filePath = string.Format(fileFormats[i], path);
                    }
                    else
                    {
                        filePath = path;
                    }
                    int size;
                    if (this.loadbg)
                    {
                        if (@file.LoadFileBG(filePath, ref this.loadbg_buff[eq_type], out size))
                        {
                            // Reserves the file in 16-byte units plus one: a size of 100 gives 100
                            // >> 4 = 6, plus 1 = 7. The stack is then realigned to 64 for the next
                            // file.
                            this.load_stack.Alloc((size >> 4) + 1);
                            this.load_stack.Align64();
                            loadCount++;
                        }
                        else
                        {
                            // A failed read leaves the slot null and does not count toward
                            // loadCount.
                            this.loadbg_buff[eq_type] = (FileBytePtr)BytePtr.Null;
                        }
                    }
                    else
                    {
                        Debug.LogWarning("同期ロード処理が呼ばれているよ \n");
                        if (@file.LoadFile2(filePath, ref this.loadbg_buff[eq_type], out size))
                        {
                            this.load_stack.Alloc((size >> 4) + 1);
                            this.load_stack.Align64();
                            loadCount++;
                        }
                        else
                        {
                            this.loadbg_buff[eq_type] = (FileBytePtr)BytePtr.Null;
                        }
                    }
                }
                else
                {
                    this.loadbg_buff[eq_type] = (FileBytePtr)BytePtr.Null;
                }
            }
        }
        // A loaded weapon replaces the old one, and its number is recorded now. With no file, the
        // old weapon is still removed when either the new or the old number is below 1. If the
        // read failed, the old number stays, so a later LoadCheck sees the slot as changed again.
        if (this.loadbg_buff[0])
        {
            dq_mainchara.DqDeAttachWeapon(scene, unit_id);
            this.SetItemNo(unit_id, 0, equipItemNos[0]);
        }
        else if (equipItemNos[0] < 1 || this.GetItemNo(unit_id, 0) < 1)
        {
            dq_mainchara.DqDeAttachWeapon(scene, unit_id);
        }
        // The shield slot follows the same rule as the weapon.
        if (this.loadbg_buff[2])
        {
            dq_mainchara.DqDeAttachShield(scene, unit_id);
            this.SetItemNo(unit_id, 2, equipItemNos[2]);
        }
        else if (equipItemNos[2] < 1 || this.GetItemNo(unit_id, 2) < 1)
        {
            dq_mainchara.DqDeAttachShield(scene, unit_id);
        }
        // The character is deactivated and its extra parts deleted until LoadStep builds the new
        // dress; its earlier active state is kept in active_check.
        if (this.loadbg_buff[1])
        {
            this.active_check = scene.IsActive(SCNID.CHARA, unit_id);
            scene.ResetActive(SCNID.CHARA, unit_id);
            btl_pcinfo.BtlPCAddPartsDelete(unit_id);
            this.SetItemNo(unit_id, 1, equipItemNos[1]);
        }
        // A loaded file or a weapon motion change arms state 1. A background load first gets one
        // skipped LoadStep call.
        if (0 < loadCount || this.loadbg_chngwep)
        {
            this.loadbg_flag = 1;
            this.loadbg_unit_id = (sbyte)unit_id;
            this.loadbg_cancel_frm = 1;
            if (!bgload)
            {
                this.loadbg_cancel_frm = 0;
            }
        }
    }

    /// <summary>
    /// Returns true only while state 1 is still waiting. State 10 returns false even while its
    /// reads run, so completion must be checked with LoadEndCheck.
    /// </summary>
    public bool LoadStep(dqCScene scene)
    {
        sbyte step = this.loadbg_flag;
        switch (step)
        {
            case 0:
                break;
            case 1:
                {
                    // The first call after a background LoadCheck only uses up the cancel frame.
                    if (0 < this.loadbg_cancel_frm)
                    {
                        this.loadbg_cancel_frm -= 1;
                        return true;
                    }
                    // A true result leaves the state at 1, and the work is retried on the next
                    // call.
                    if (@file.ReadBGSync())
                    {
                        return true;
                    }
                    // Weapon and shield are built from the loaded buffers, using the item numbers
                    // LoadCheck recorded.
                    if (this.loadbg_buff[0])
                    {
                        int wepno = this.GetItemNo(this.loadbg_unit_id, 0);
                        dq_mainchara.BuildWeaponChara((int)this.loadbg_unit_id, wepno, scene, this.loadbg_buff[0], dq_mainchara.MainCharaStackAccessory[(int)this.loadbg_unit_id, 0]);
                        if (dq_main.IsBattleMode(false))
                        {
                            btl_ext_func.SetLightShamsheer(scene, true);
                        }
                        else
                        {
                            btl_ext_func.SetLightShamsheer(scene, false);
                        }
                    }
                    if (this.loadbg_buff[2])
                    {
                        int shild_no = this.GetItemNo(this.loadbg_unit_id, 2);
                        dq_mainchara.BuildShieldChara((int)this.loadbg_unit_id, shild_no, scene, this.loadbg_buff[2], dq_mainchara.MainCharaStackAccessory[(int)this.loadbg_unit_id, 1]);
                    }
                    // For a dress rebuild, skin and extra parts come from the same buffer. The
                    // character is reactivated only if it was active in LoadCheck, then set to the
                    // named motion and re-equipped.
                    if (this.loadbg_buff[1])
                    {
                        CCharacter2 charaData = scene.GetCharacter(this.loadbg_unit_id);
                        dq_mainchara.DqDressSkinBuild(charaData, this.loadbg_buff[1], dq_mainchara.GetDressStack(this.loadbg_unit_id));
                        btl_pcinfo.BtlPCAddPartsBuild(this.loadbg_unit_id, this.loadbg_buff[1]);
                        if (this.active_check)
                        {
                            scene.SetActive(SCNID.CHARA, this.loadbg_unit_id);
                        }
                        charaData.SetMotion("立ち", MTN.NO_LOOP | MTN.NO_INT);
                        dq_mainchara.AttachMainCharaEquipment(scene, this.loadbg_unit_id);
                    }
                    // Equipment is reattached on every load, not only after a dress rebuild.
                    dq_mainchara.AttachMainCharaEquipment(scene, this.loadbg_unit_id);
                    // In battle all equipment is drawn and the character is deactivated; elsewhere
                    // only the weapon is drawn.
                    if (dq_main.IsBattleMode(false))
                    {
                        dq_mainchara.EquipDrawOnOff(scene, this.loadbg_unit_id, EQUIP_DRAW.EQUIP_DRAW_ALL);
                        btl_ext_func.SetCharaActive(scene, this.loadbg_unit_id, false);
                    }
                    else
                    {
                        dq_mainchara.EquipDrawOnOff(scene, this.loadbg_unit_id, EQUIP_DRAW.EQUIP_DRAW_WEAPON);
                    }
                    if (dq_main.IsBattleMode(false) && dq_battle.btlMainInfo.rethis == DQ_RETHIS_MODE.REF)
                    {
                        btl_ext_func.SetCharaActive(scene, this.loadbg_unit_id, true);
                    }
                    // Every equipment buffer has been built, so the stack is reset and the motion
                    // files reuse it from the start. loadbg_buff entries must not be read after
                    // this.
                    this.load_stack.Clear();
                    this.load_stack.Align64();
                    if (this.loadbg_chngwep)
                    {
                        string path;
                        dq_mainchara.GetBattleInExtFile(this.loadbg_unit_id, out path, true);
                        this.loadbg_mot[0] = (FileBytePtr)this.load_stack.GetAddress();
                        int size;
                        @file.StartReadBG();
                        if (this.loadbg)
                        {
                            @file.LoadFileBG(path, ref this.loadbg_mot[0], out size);
                        }
                        else
                        {
                            Debug.LogWarning("モーションデータの同期ロード処理が呼ばれているよ \n");
                            @file.LoadFile2(path, ref this.loadbg_mot[0], out size);
                        }
                        this.load_stack.Alloc((size >> 4) + 1);
                        this.load_stack.Align64();
                        // In battle the extension motion is read with LoadFileBG whatever loadbg
                        // is, and the weapon data is loaded after it on load_stack.
                        if (dq_main.IsBattleMode(false))
                        {
                            CCharacter2 charaData2 = scene.GetCharacter(this.loadbg_unit_id);
                            dq_mainchara.DeleteExtCharaData(charaData2, DEF_DQ_MOTID.DQ_MOTID_BTLBASE);
                            string extMotionPath;
                            dq_mainchara.GetBattleExtMotionFile(this.loadbg_unit_id, out extMotionPath);
                            this.loadbg_mot[1] = (FileBytePtr)this.load_stack.GetAddress();
                            @file.LoadFileBG(extMotionPath, ref this.loadbg_mot[1], out size);
                            this.load_stack.Alloc((size >> 4) + 1);
                            btl_pcinfo.btlPCInfo[this.loadbg_unit_id].LoadBGWeapon(this.load_stack);
                        }
                        this.loadbg_flag = 10;
                    }
                    else
                    {
                        this.loadbg_flag = 0;
                    }
                    break;
                }
            default:
                // State 10 waits for the motion reads and builds the battle-in motion. If the
                // extension file was loaded, it also rebuilds the unit's extension motion, weapon
                // and blade.
                if (step == 10)
                {
                    if (@file.ReadBGSync())
                    {
                        break;
                    }
                    dq_mainchara.BuildBtlInMotion(scene, this.loadbg_unit_id, this.loadbg_mot[0]);
                    if (this.loadbg_mot[1])
                    {
                        mgCStack extMotStack = dq_battle.btlMainInfo.stack_extmot[this.loadbg_unit_id];
                        extMotStack.Clear();
                        dq_battle.BuildExtMotion(scene, extMotStack, this.loadbg_unit_id, this.loadbg_mot[1], true, true);
                        int btlPCIndex = 0;
                        // Sword type 11 or 5 selects weapon index 1; any other type uses index 0.
                        if (dq_main.SaveData.UserData.CheckSwordType((int)this.loadbg_unit_id) == 11 || dq_main.SaveData.UserData.CheckSwordType((int)this.loadbg_unit_id) == 5)
                        {
                            btlPCIndex = 1;
                        }
                        btl_pcinfo.btlPCInfo[this.loadbg_unit_id].ChangeWeapon(btlPCIndex);
                        btl_pcinfo.btlPCInfo[this.loadbg_unit_id].BuildWeapon(scene);
                        dq_battle.BuildBlade(scene, this.loadbg_mot[1], this.loadbg_unit_id);
                        // The character is active only for the base-motion check and a one-frame
                        // step, then deactivated again.
                        btl_ext_func.SetCharaActive(scene, this.loadbg_unit_id, true);
                        btl_ext_func.CheckBaseMotion(scene, this.loadbg_unit_id);
                        CCharacter2 character = scene.GetCharacter(this.loadbg_unit_id);
                        if (character)
                        {
                            character.Step(1f);
                        }
                        btl_ext_func.SetCharaActive(scene, this.loadbg_unit_id, false);
                    }
                    // In battle with rethis REF, the character stays active, takes its base motion
                    // and starts the named texture animation.
                    if (dq_main.IsBattleMode(false) && dq_battle.btlMainInfo.rethis == DQ_RETHIS_MODE.REF)
                    {
                        btl_ext_func.SetCharaActive(scene, this.loadbg_unit_id, true);
                        btl_ext_func.SetBaseMotion(scene, this.loadbg_unit_id, MTN.NO_INT);
                        CCharacter2 character2 = scene.GetCharacter(this.loadbg_unit_id);
                        if (character2 != null)
                        {
                            character2.TexAnimeOn("戦闘顔");
                        }
                    }
                    this.loadbg_flag = 0;
                }
                break;
        }
        return false;
    }

    /// <summary>
    /// Returns true while a load is still pending, that is while the state is not 0.
    /// </summary>
    public bool LoadEndCheck()
    {
        return this.loadbg_flag != 0;
    }

    /// <summary>
    /// Looks only at unit 3's weapon. For weapon equip types 8 and 9 it fetches that item's scene
    /// equipment characters into a local array.
    /// </summary>
    public void StepScene(dqCScene scene)
    {
        int itemNo = this.GetItemNo(3, 0);
        int wepEquipType = itemdata.GetWepEquipType(itemNo);
        if (wepEquipType == 8 || wepEquipType == 9)
        {
            CCharacter2[] equipCharas = new CCharacter2[4];
            dq_mainchara.GetSceneMainEquipChara(scene, itemNo, equipCharas);
        }
    }

    /// <summary>
    /// Clears every slot of every unit and all load state. Unlike LoadInit, it sets loadbg_unit_id
    /// to 0 and leaves the buffer arrays untouched.
    /// </summary>
    public void Initialize()
    {
        for (int i = 0; i < this.equip_list.GetLength(0); i++)
        {
            for (int j = 0; j < this.equip_list.GetLength(1); j++)
            {
                this.equip_list[i, j] = 0;
            }
        }
        this.load_mode = 0;
        this.loadbg = false;
        this.loadbg_cancel_frm = 0;
        this.loadbg_flag = 0;
        this.loadbg_unit_id = 0;
        this.load_addrress = BytePtr.Null;
        this.active_check = false;
        this.loadbg_chngwep = false;
        this.equip_sheild_ext = false;
    }
}
