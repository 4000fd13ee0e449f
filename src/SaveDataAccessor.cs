/*
 * Reads and writes the game's save storage: normal save slots, a clear-data backup slot and one
 * system record. Public ForNormal and ForSystem methods pass straight to implementation classes.
 * ForNormalImpl adds the backup rule, ForNormalImpl2 forwards to ForNormalImpl3, and
 * ForNormalImpl3 and ForSystemImpl call StorageAccessor. Deleting never removes storage: it writes
 * a record with Empty set, and loads and existence checks treat such a record as missing. create
 * prepares the system record and slots 0 to 5, and is_created checks that all of them exist.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// セーブデータへのアクセス
/// </summary>
public class SaveDataAccessor
{
    public static bool is_created()
    {
        bool result = Impl.is_created();
        return result;
    }

    public static bool create()
    {
        bool result = Impl.create();
        return result;
    }

    /// <summary>
    /// 通常セーブ
    /// </summary>
    public class ForNormal
    {
        public static bool save(eSaveCommonProcess save_slot, CDqSaveData save_data, CDqSaveData backup)
        {
            bool result = ForNormalImpl.save(save_slot, save_data, backup);
            return result;
        }

        public static bool load(eSaveCommonProcess save_slot, CDqSaveData save_data, ref CDqSaveData backup)
        {
            bool result = ForNormalImpl.load(save_slot, save_data, ref backup);
            return result;
        }

        public static bool delete(eSaveCommonProcess save_slot)
        {
            bool result = ForNormalImpl.delete(save_slot);
            return result;
        }

        public static bool exist(eSaveCommonProcess save_slot)
        {
            bool result = ForNormalImpl.exist(save_slot);
            return result;
        }
    }

    class ForNormalImpl
    {
        public static bool save(eSaveCommonProcess save_slot, CDqSaveData save_data, CDqSaveData backup)
        {
            // The main slot is written first, and if it fails the backup is not attempted. If it
            // succeeds and the backup write then fails, false is returned even though the main
            // slot was already written.
            if (!ForNormalImpl2.save(save_slot, save_data))
            {
                return false;
            }
            if (have_backup(save_slot, save_data))
            {
                Debug.AssertMsg((bool)backup, "It does not exist though it needs to be backed up");
                return ForNormalImpl2.save(eSaveCommonProcess.ClearDataBackupSlot, backup);
            }
            return true;
        }

        public static bool load(eSaveCommonProcess save_slot, CDqSaveData save_data, ref CDqSaveData backup)
        {
            // Loading into a fresh object keeps save_data unchanged when any step fails; the
            // result is copied in only at the end.
            CDqSaveData loaded = new CDqSaveData();
            if (!ForNormalImpl2.load(save_slot, loaded))
            {
                return false;
            }
            if (have_backup(save_slot, loaded))
            {
                CDqSaveData loadedBackup = new CDqSaveData();
                // When a backup is required, a missing or empty backup slot makes the whole load
                // fail.
                if (!ForNormalImpl2.load(eSaveCommonProcess.ClearDataBackupSlot, loadedBackup))
                {
                    return false;
                }
                // A backup argument that converts to false is replaced with a new instance so the
                // loaded backup has somewhere to go; the caller receives it through ref.
                if (!(bool)backup)
                {
                    backup = new CDqSaveData();
                }
                loadedBackup.CopyTo(backup);
            }
            loaded.CopyTo(save_data);
            return true;
        }

        public static bool delete(eSaveCommonProcess save_slot)
        {
            bool result = ForNormalImpl2.delete(save_slot);
            if (save_slot == eSaveCommonProcess.AutoSlot)
            {
                // The & operator evaluates both sides, so the backup slot is cleared even when the
                // main delete failed; the result is true only when both succeed.
                result = ForNormalImpl2.delete(eSaveCommonProcess.ClearDataBackupSlot) & result;
            }
            return result;
        }

        public static bool exist(eSaveCommonProcess save_slot)
        {
            // data starts null and ForNormalImpl2.exist creates and fills it. have_backup then
            // reads its scenario flag, and the same object is reused to load the backup slot.
            CDqSaveData data = null;
            if (!ForNormalImpl2.exist(save_slot, ref data))
            {
                return false;
            }
            if (have_backup(save_slot, data))
            {
                return ForNormalImpl2.exist(eSaveCommonProcess.ClearDataBackupSlot, ref data);
            }
            return true;
        }

        /// <summary>
        /// クリアデータのバックアップが必要か
        /// </summary>
        static bool have_backup(eSaveCommonProcess save_slot, CDqSaveData data)
        {
            // A backup is needed only for AutoSlot data whose scenario bit flag 711 is set.
            return save_slot == eSaveCommonProcess.AutoSlot && data.Scenario.GetBitFlag(711);
        }
    }

    /// <summary>
    /// システムセーブ
    /// </summary>
    public class ForSystem
    {
        public static bool save(CSystemSaveData system_save_data)
        {
            bool result = ForSystemImpl.save(system_save_data);
            return result;
        }

        public static bool load(CSystemSaveData system_save_data)
        {
            bool result = ForSystemImpl.load(system_save_data);
            return result;
        }

        public static bool delete()
        {
            bool result = ForSystemImpl.delete();
            return result;
        }

        public static bool exist()
        {
            bool result = ForSystemImpl.exist();
            return result;
        }
    }

    class ForSystemImpl
    {
        public static bool save(CSystemSaveData system_save_data)
        {
            // Clearing Empty before writing marks the record as real data for later load and exist
            // checks.
            system_save_data.Empty = false;
            return StorageAccessor.save(system_save_data);
        }

        public static bool load(CSystemSaveData system_save_data)
        {
            bool result = StorageAccessor.load(system_save_data);
            // A record that was read successfully but is marked Empty is reported as a failed
            // load.
            return result && !system_save_data.Empty;
        }

        public static bool delete()
        {
            // Deleting writes a fresh record flagged Empty in place of the data.
            return StorageAccessor.save(new CSystemSaveData { Empty = true });
        }

        public static bool exist()
        {
            if (!StorageAccessor.exist())
            {
                return false;
            }
            CSystemSaveData data = new CSystemSaveData();
            if (!StorageAccessor.load(data))
            {
                return false;
            }
            return !data.Empty;
        }
    }

    public class ForNormalImpl2
    {
        public static bool save(eSaveCommonProcess save_slot, CDqSaveData save_data)
        {
            bool result = ForNormalImpl3.save(save_slot, save_data);
            return result;
        }

        public static bool load(eSaveCommonProcess save_slot, CDqSaveData save_data)
        {
            bool result = ForNormalImpl3.load(save_slot, save_data);
            return result;
        }

        public static bool delete(eSaveCommonProcess save_slot)
        {
            bool result = ForNormalImpl3.delete(save_slot);
            return result;
        }

        public static bool exist(eSaveCommonProcess save_slot, ref CDqSaveData save_data)
        {
            bool result = ForNormalImpl3.exist(save_slot, ref save_data);
            return result;
        }
    }

    class ForNormalImpl3
    {
        public static bool save(eSaveCommonProcess save_slot, CDqSaveData save_data)
        {
            save_data.Empty = false;
            return StorageAccessor.save(save_slot, save_data);
        }

        public static bool load(eSaveCommonProcess save_slot, CDqSaveData save_data)
        {
            bool result = StorageAccessor.load(save_slot, save_data);
            // As with the system record, an Empty slot counts as not loaded.
            return result && !save_data.Empty;
        }

        public static bool delete(eSaveCommonProcess save_slot)
        {
            CDqSaveData empty = new CDqSaveData();
            empty.Empty = true;
            return StorageAccessor.save(save_slot, empty);
        }

        public static bool exist(eSaveCommonProcess save_slot, ref CDqSaveData save_data)
        {
            if (!StorageAccessor.exist(save_slot))
            {
                return false;
            }
            // A buffer is created only when the caller passed none, so ForNormalImpl.exist gets
            // the loaded data back through ref.
            if (!(bool)save_data)
            {
                save_data = new CDqSaveData();
            }
            if (!StorageAccessor.load(save_slot, save_data))
            {
                return false;
            }
            return !save_data.Empty;
        }
    }

    class Impl
    {
        public static bool is_created()
        {
            if (!StorageAccessor.exist())
            {
                return false;
            }
            // Slots 0 to 5 of eSaveCommonProcess are all required, and any missing one means
            // storage is not created.
            for (int i = 0; i < 6; ++i)
            {
                if (!StorageAccessor.exist((eSaveCommonProcess)i))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 空のセーブデータを作成する(失敗時は作成した分を削除)
        /// </summary>
        public static bool create()
        {
            // succeeded stays false on every early return, so the finally block rolls back
            // whatever this call created.
            bool succeeded = false;
            bool createdSystem = false;
            List<eSaveCommonProcess> createdSlots = new List<eSaveCommonProcess>();
            try
            {
                // Existing records are kept as they are; only missing ones are written, and only
                // those are listed for rollback.
                if (!StorageAccessor.exist())
                {
                    if (!StorageAccessor.save(new CSystemSaveData { Empty = true }))
                    {
                        return false;
                    }
                    createdSystem = true;
                }

                CDqSaveData empty = new CDqSaveData();
                // One empty record is reused for every missing slot.
                empty.Empty = true;
                for (int i = 0; i < 6; ++i)
                {
                    eSaveCommonProcess slot = (eSaveCommonProcess)i;
                    if (!StorageAccessor.exist(slot))
                    {
                        if (!StorageAccessor.save(slot, empty))
                        {
                            return false;
                        }
                        createdSlots.Add(slot);
                    }
                }
                succeeded = true;
            }
            finally
            {
                if (!succeeded)
                {
                    // Rollback removes only what this call wrote and leaves records that existed
                    // before untouched.
                    if (createdSystem)
                    {
                        StorageAccessor.delete();
                    }
                    foreach (eSaveCommonProcess slot in createdSlots)
                    {
                        StorageAccessor.delete(slot);
                    }
                }
            }
            return succeeded;
        }
    }
}
