/*
 * Saves and restores game progress as binary files under Application.persistentDataPath.
 * CreateSaveList gives every enemy and tracked object an ID in list order. Save records a
 * checkpoint in PlayerPrefs, then SaveObj snapshots each entry's active state and GameManager's
 * player, car, economy and mission values into a SaveData file. Init picks a new game or a file
 * from PlayerPrefs, and LoadObj restores a snapshot, matching entries by ID, before switching
 * scene objects on or off. GameManager.instance and the enemies and objects lists must be ready
 * before Init runs.
 */
using CoverShooter;
using System.Collections.Generic;
using UnityEngine;

using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System;

using UnityEngine.Analytics;

/// <summary>
/// Scene singleton holding the tracked-object list and the last snapshot it wrote, read or built.
/// </summary>
[Serializable]
public class SaveManager : MonoBehaviour
{
    /// <summary>
    /// Assigned only in Init, so it is null until Init has run.
    /// </summary>
    public static SaveManager instance;

    /// <summary>
    /// Runtime record for one tracked object: ID is its position in CreateSaveList order, and
    /// active is the state to save or restore. alive is true for enemy entries, which carry a
    /// motor, and false for plain objects.
    /// </summary>
    [Serializable]
    public class Saving
    {
        public int ID;
        public GameObject obj;
        public CharacterMotor motor;

        public bool active = true;
        public bool alive = true;

        public Saving(int _id, bool _active, bool _alive, GameObject _obj, CharacterMotor _motor)
        {
            ID = _id;
            active = _active;
            alive = _alive;
            obj = _obj;
            motor = _motor;
        }
    }

    /// <summary>
    /// Serialized ID and active pair; the ID is how a saved entry finds its Saving again at load
    /// time.
    /// </summary>
    [Serializable]
    private class ObjectData
    {
        public int ID;
        public bool active;

        public ObjectData(int _id, bool _active)
        {
            ID = _id;
            active = _active;
        }
    }

    /// <summary>
    /// Flat snapshot of player, car, economy and mission values; the car pose is split into
    /// position and quaternion components stored as plain floats.
    /// </summary>
    [Serializable]
    private class GameValueData
    {
        public float health;
        public bool haveRifle;
        public int rifleAmmo;
        public int gren;
        public float healthCar;
        public float fuel;
        public int coins;
        public int countSKit;
        public int countBKit;
        public float carPosX;
        public float carPosY;
        public float carPosZ;
        public float carRotX;
        public float carRotY;
        public float carRotZ;
        public float carRotW;
        public int checkPoint;
        public bool inCar;
        public bool missionTaked;
        public int currentMission;
        public int curEnMis0;
        public int curEnMis1;
        public int curEnMis2;
        public int curEnMis3;
        public int curEnSec;


        /// <summary>
        /// New-game defaults: the car pose comes from the arguments and every other field from
        /// fixed values, for example health 100, car health 1000, fuel 10, countBKit 3 and
        /// missionTaked true.
        /// </summary>
        public GameValueData(float posX, float posY, float posZ, float rotX, float rotY, float rotZ, float rotW)
        {
            health = 100f;
            haveRifle = false;
            rifleAmmo = 0;
            gren = 0;
            healthCar = 1000f;
            fuel = 10f;
            coins = 0;
            countSKit = 0;
            countBKit = 3;
            carPosX = posX;
            carPosY = posY;
            carPosZ = posZ;
            carRotX = rotX;
            carRotY = rotY;
            carRotZ = rotZ;
            carRotW = rotW;
            checkPoint = 0;
            inCar = false;
            missionTaked = true;
            currentMission = 0;
            curEnMis0 = 0;
            curEnMis1 = 0;
            curEnMis2 = 0;
            curEnMis3 = 0;
            curEnSec = 0;
        }

        /// <summary>
        /// Full snapshot constructor; each argument maps onto the field of the same name, in the
        /// order SaveObj passes them.
        /// </summary>
        public GameValueData(float health, bool haveRifle, int rifleAmmo, int gren, float healthCar, float fuel, int coins, int countSKit, int countBKit, float carPosX, float carPosY, float carPosZ, float carRotX, float carRotY, float carRotZ, float carRotW, int checkPoint, bool inCar, bool missionTaked, int currentMission, int curEnMis0, int curEnMis1, int curEnMis2, int curEnMis3, int curEnSec)
        {
            this.health = health;
            this.haveRifle = haveRifle;
            this.rifleAmmo = rifleAmmo;
            this.gren = gren;
            this.healthCar = healthCar;
            this.fuel = fuel;
            this.coins = coins;
            this.countSKit = countSKit;
            this.countBKit = countBKit;
            this.carPosX = carPosX;
            this.carPosY = carPosY;
            this.carPosZ = carPosZ;
            this.carRotX = carRotX;
            this.carRotY = carRotY;
            this.carRotZ = carRotZ;
            this.carRotW = carRotW;
            this.checkPoint = checkPoint;
            this.inCar = inCar;
            this.missionTaked = missionTaked;
            this.currentMission = currentMission;
            this.curEnMis0 = curEnMis0;
            this.curEnMis1 = curEnMis1;
            this.curEnMis2 = curEnMis2;
            this.curEnMis3 = curEnMis3;
            this.curEnSec = curEnSec;
        }
    }

    /// <summary>
    /// Root object written to a save file and read back from it.
    /// </summary>
    [Serializable]
    private class SaveData
    {
        public List<ObjectData> objects;
        public GameValueData gameValue;

        public SaveData(List<ObjectData> objects, GameValueData gameValue)
        {
            this.objects = objects;
            this.gameValue = gameValue;
        }
    }

    /// <summary>
    /// Limits deserialization to the save-data types listed below. Any other type named in the
    /// stream makes BindToType throw, so Deserialize fails with a SerializationException instead of
    /// creating that type.
    /// </summary>
    private sealed class SaveDataBinder : SerializationBinder
    {
        private static readonly Type[] allowedTypes =
        {
            typeof(SaveData),
            typeof(ObjectData),
            typeof(GameValueData),
            typeof(List<ObjectData>),
            typeof(ObjectData[])
        };

        /// <summary>
        /// Matches on the full type name alone and ignores assemblyName; a stream naming SaveData
        /// gets typeof(SaveData) back.
        /// </summary>
        public override Type BindToType(string assemblyName, string typeName)
        {
            foreach (Type t in allowedTypes)
            {
                if (t.FullName == typeName)
                    return t;
            }
            throw new SerializationException("Unexpected type in save data: " + typeName);
        }
    }

    /// <summary>
    /// Filled only by CreateSaveList, which numbers from zero on every call.
    /// </summary>
    public List<Saving> saveObjs;
    /// <summary>
    /// Enemies take IDs 0 to enemies.Count − 1, so reordering this list or the objects list changes
    /// which saved flag lands on which object.
    /// </summary>
    public List<CharacterMotor> enemies;
    /// <summary>
    /// Plain objects numbered after the enemies; a null entry still takes an ID.
    /// </summary>
    public List<GameObject> objects;


    /// <summary>
    /// Last snapshot written by SaveObj or read or built by LoadObj.
    /// </summary>
    List<ObjectData> objData;
    GameValueData gameValue;

    /// <summary>
    /// Names appended to Application.persistentDataPath; Init loads filename when PlayerPrefs
    /// "Save" is 0 and filename2 for any other value.
    /// </summary>
    [HideInInspector] public string filename = "/uninst.gm";
    [HideInInspector] public string filename2 = "/miss.gm";


    /// <summary>
    /// With PlayerPrefs SavePoint at 0 the game starts from defaults; otherwise "Save" decides
    /// which file is read.
    /// </summary>
    public void Init()
    {
        instance = this;
        // IDs must exist before Load, because loading matches saved entries to them.
        CreateSaveList();
        if (PlayerPrefs.GetInt("SavePoint", 0) == 0)
        {
            Load(true, filename);
        }
        else
        if (PlayerPrefs.GetInt("Save", 0) == 0)
            Load(false, filename);
        else Load(false, filename2);
    }

    /// <summary>
    /// Example: with 3 enemies and 2 objects, the enemies get IDs 0–2 and the objects get 3–4.
    /// </summary>
    public void CreateSaveList()
    {
        int id = 0;
        foreach (CharacterMotor cm in enemies)
        {
            // Enemy entries take active from the motor's current IsAlive, and alive true makes
            // save and load use the motor.
            Saving save = new Saving(id, cm.IsAlive, true, cm.gameObject, cm);
            saveObjs.Add(save);
            id++;
        }

        foreach (GameObject go in objects)
        {
            // A null object is recorded as inactive rather than throwing.
            bool act = go != null && go.activeSelf;
            Saving save = new Saving(id, act, false, go, null);
            saveObjs.Add(save);
            id++;
        }
    }

    /// <summary>
    /// Refreshes every entry's active flag from the live scene, snapshots GameManager, and writes
    /// the file at persistentDataPath + name.
    /// </summary>
    private void SaveObj(string name)
    {
        foreach (Saving save in saveObjs)
        {

            // Enemy entries read IsAlive from the motor; other entries read activeSelf, and a null
            // object counts as inactive.
            if (save.alive)
            {
                if (save != null && save.motor.IsAlive)
                {
                    save.active = true;
                }
                else
                    save.active = false;

            }
            else
            {
                if (save.obj != null && save.obj.activeSelf)
                {
                    save.active = true;
                }
                else
                    save.active = false;
            }
        }

        objData = new List<ObjectData>();
        // Rifle ammo is saved as Gun.Ammo plus Gun.Clip, for example 30 + 10 = 40, and on load all
        // 40 go back into Gun.Ammo. checkPoint stores currentSpawn, and inCar stores the car's
        // isPlayerIn.
        gameValue = new GameValueData(GameManager.instance.player.Health,
                                      GameManager.instance.haveRifle,
                                      GameManager.instance.player.GetComponent<CharacterMotor>().Weapons[1].Gun.Ammo + GameManager.instance.player.GetComponent<CharacterMotor>().Weapons[1].Gun.Clip,
                                      GameManager.instance.player.GetComponent<CharacterMotor>().Grenade.Ammo,
                                      GameManager.instance.car.Health,
                                      GameManager.instance.curFuel,
                                      GameManager.instance.coins,
                                      GameManager.instance.sKit.currentCountUse,
                                      GameManager.instance.bKit.currentCountUse,
                                      GameManager.instance.car.transform.position.x,
                                      GameManager.instance.car.transform.position.y,
                                      GameManager.instance.car.transform.position.z,
                                      GameManager.instance.car.transform.rotation.x,
                                      GameManager.instance.car.transform.rotation.y,
                                      GameManager.instance.car.transform.rotation.z,
                                      GameManager.instance.car.transform.rotation.w,
                                      GameManager.instance.currentSpawn,
                                      GameManager.instance.car.GetComponent<RCC_EnterExitCar>().isPlayerIn,
                                      GameManager.instance.mTaked,
                                      GameManager.instance.curMis,
                                      GameManager.instance.curEnMis0,
                                      GameManager.instance.curEnMis1,
                                      GameManager.instance.curEnMis2,
                                      GameManager.instance.curEnMis3,
                                      GameManager.instance.curEnSec);

        // One ObjectData per entry, in saveObjs order, carrying only the ID and the active flag.
        foreach (Saving save in saveObjs)
        {
            objData.Add(new ObjectData(save.ID, save.active));
        }

        SaveData data = new SaveData(objData, gameValue);

        // Only deserialization uses SaveDataBinder; writing needs no binder.
        BinaryFormatter bf = new BinaryFormatter();
        // File.Create overwrites any file already at this path.
        FileStream file = System.IO.File.Create(Application.persistentDataPath + name);
        bf.Serialize(file, data);
        file.Close();
    }

    /// <summary>
    /// With def true the file is skipped and new-game defaults are applied. With def false the
    /// named file is read, and defaults are used when it is missing or a SerializationException
    /// with a Source is thrown. Every path ends by applying each entry's active flag to the scene.
    /// </summary>
    private void LoadObj(bool def, string name)
    {
        
        if (!def)
        {
            if (System.IO.File.Exists(Application.persistentDataPath + name))
            {
                BinaryFormatter bf = new BinaryFormatter();
                bf.Binder = new SaveDataBinder();
                FileStream file = System.IO.File.Open(Application.persistentDataPath + name, FileMode.Open);
                try
                {
                    // On success, objData and gameValue hold the file's contents.
                    SaveData data = (SaveData)bf.Deserialize(file);

                    objData = data.objects;
                    gameValue = data.gameValue;
                }
                catch (SerializationException e)
                {
                    // Resets SavePoint to 0 and restarts as a new game; the recursive call passes
                    // def true, so it never reads a file and cannot recurse again.
                    if (e.Source != null)
                    {
                        file.Close();
                        PlayerPrefs.SetInt("SavePoint", 0);
                        LoadObj(true, filename);
                        return;
                    }
                }
                file.Close();

                // Matches by ID, so saved IDs no longer in saveObjs are ignored, and entries
                // missing from the file keep the active value set by CreateSaveList.
                for (int o = 0; o < saveObjs.Count; o++)
                {
                    for (int s = 0; s < objData.Count; s++)
                    {
                        if (saveObjs[o].ID == objData[s].ID)
                        {
                            saveObjs[o].active = objData[s].active;
                        }
                    }
                }

                // Applies the snapshot to GameManager; the whole saved rifle total goes into
                // Gun.Ammo.
                GameManager.instance.player.Health = gameValue.health;
                GameManager.instance.haveRifle = gameValue.haveRifle;
                GameManager.instance.player.GetComponent<CharacterMotor>().Weapons[1].Gun.Ammo = gameValue.rifleAmmo;
                GameManager.instance.player.GetComponent<CharacterMotor>().Grenade.Ammo = gameValue.gren;
                GameManager.instance.car.Health = gameValue.healthCar;
                GameManager.instance.curFuel = gameValue.fuel;
                GameManager.instance.coins = gameValue.coins;
                GameManager.instance.sKit.currentCountUse = gameValue.countSKit;
                GameManager.instance.bKit.currentCountUse = gameValue.countBKit;
                GameManager.instance.car.transform.position = new Vector3(gameValue.carPosX, gameValue.carPosY, gameValue.carPosZ);
                // Components are passed back in the x, y, z, w order they were saved in.
                GameManager.instance.car.transform.rotation = new Quaternion(gameValue.carRotX, gameValue.carRotY, gameValue.carRotZ, gameValue.carRotW);
                GameManager.instance.currentSpawn = gameValue.checkPoint;
                GameManager.instance.inCar = gameValue.inCar;
                GameManager.instance.mTaked = gameValue.missionTaked;
                GameManager.instance.curMis = gameValue.currentMission;
                GameManager.instance.curEnMis0 = gameValue.curEnMis0;
                GameManager.instance.curEnMis1 = gameValue.curEnMis1;
                GameManager.instance.curEnMis2 = gameValue.curEnMis2;
                GameManager.instance.curEnMis3 = gameValue.curEnMis3;
                GameManager.instance.curEnSec = gameValue.curEnSec;
            }
            else
            {
                // Missing file: SavePoint is reset to 0 and defaults are applied with the car at
                // spawnPoints[4], as for a new game but without the analytics event.
                Debug.Log("Can't find saveData");
                PlayerPrefs.SetInt("SavePoint", 0);

                // spawnPoints needs at least five entries; index 4 gives the default car pose.
                gameValue = new GameValueData(GameManager.instance.spawnPoints[4].position.x,
                                              GameManager.instance.spawnPoints[4].position.y,
                                              GameManager.instance.spawnPoints[4].position.z,
                                              GameManager.instance.spawnPoints[4].rotation.x,
                                              GameManager.instance.spawnPoints[4].rotation.y,
                                              GameManager.instance.spawnPoints[4].rotation.z,
                                              GameManager.instance.spawnPoints[4].rotation.w);
                GameManager.instance.player.Health = gameValue.health;
                GameManager.instance.haveRifle = gameValue.haveRifle;
                GameManager.instance.player.GetComponent<CharacterMotor>().Weapons[1].Gun.Ammo = gameValue.rifleAmmo;
                GameManager.instance.player.GetComponent<CharacterMotor>().Grenade.Ammo = gameValue.gren;
                GameManager.instance.car.Health = gameValue.healthCar;
                GameManager.instance.curFuel = gameValue.fuel;
                GameManager.instance.coins = gameValue.coins;
                GameManager.instance.sKit.currentCountUse = gameValue.countSKit;
                GameManager.instance.bKit.currentCountUse = gameValue.countBKit;
                GameManager.instance.car.transform.position = new Vector3(gameValue.carPosX, gameValue.carPosY, gameValue.carPosZ);
                GameManager.instance.car.transform.rotation = new Quaternion(gameValue.carRotX, gameValue.carRotY, gameValue.carRotZ, gameValue.carRotW);
                GameManager.instance.currentSpawn = gameValue.checkPoint;
                GameManager.instance.inCar = gameValue.inCar;
                GameManager.instance.mTaked = gameValue.missionTaked;
                GameManager.instance.curMis = gameValue.currentMission;
                GameManager.instance.curEnMis0 = gameValue.curEnMis0;
                GameManager.instance.curEnMis1 = gameValue.curEnMis1;
                GameManager.instance.curEnMis2 = gameValue.curEnMis2;
                GameManager.instance.curEnMis3 = gameValue.curEnMis3;
                GameManager.instance.curEnSec = gameValue.curEnSec;
            }
        }
        else
        {
            // New game: defaults, with the car placed at spawnPoints[4]'s position and rotation.
            gameValue = new GameValueData(GameManager.instance.spawnPoints[4].position.x,
                                          GameManager.instance.spawnPoints[4].position.y,
                                          GameManager.instance.spawnPoints[4].position.z,
                                          GameManager.instance.spawnPoints[4].rotation.x,
                                          GameManager.instance.spawnPoints[4].rotation.y,
                                          GameManager.instance.spawnPoints[4].rotation.z,
                                          GameManager.instance.spawnPoints[4].rotation.w);
            GameManager.instance.player.Health = gameValue.health;
            GameManager.instance.haveRifle = gameValue.haveRifle;
            GameManager.instance.player.GetComponent<CharacterMotor>().Weapons[1].Gun.Ammo = gameValue.rifleAmmo;
            GameManager.instance.player.GetComponent<CharacterMotor>().Grenade.Ammo = gameValue.gren;
            GameManager.instance.car.Health = gameValue.healthCar;
            GameManager.instance.curFuel = gameValue.fuel;
            GameManager.instance.coins = gameValue.coins;
            GameManager.instance.sKit.currentCountUse = gameValue.countSKit;
            GameManager.instance.bKit.currentCountUse = gameValue.countBKit;
            GameManager.instance.car.transform.position = new Vector3(gameValue.carPosX, gameValue.carPosY, gameValue.carPosZ);
            GameManager.instance.car.transform.rotation = new Quaternion(gameValue.carRotX, gameValue.carRotY, gameValue.carRotZ, gameValue.carRotW);
            GameManager.instance.currentSpawn = gameValue.checkPoint;
            GameManager.instance.inCar = gameValue.inCar;
            GameManager.instance.mTaked = gameValue.missionTaked;
            GameManager.instance.curMis = gameValue.currentMission;
            GameManager.instance.curEnMis0 = gameValue.curEnMis0;
            GameManager.instance.curEnMis1 = gameValue.curEnMis1;
            GameManager.instance.curEnMis2 = gameValue.curEnMis2;
            GameManager.instance.curEnMis3 = gameValue.curEnMis3;
            GameManager.instance.curEnSec = gameValue.curEnSec;

            // Only this branch sends NEW_GAME; the fallback paths above do not.
            Analytics.CustomEvent(AnalyticsEvent.NEW_GAME);
        }

        // Active entries are switched on; inactive enemies are first marked dead through IsAlive,
        // then switched off.
        foreach (Saving save in saveObjs)
        {
            // A null entry keeps its ID but has no object to switch.
            if (save.obj == null)
                continue;

            if (save.active)
            {
                save.obj.SetActive(true);
            }
            else
            {
                // alive is true only for enemy entries, which are built with their motor.
                if (save.alive)
                    save.motor.IsAlive = false;

                save.obj.SetActive(false);
            }
        }

        
    }

    /// <summary>
    /// SavePoint becomes saveID on the first save and saveID + 2 on later ones, for example saveID
    /// 1 gives 1, then 3. Any nonzero SavePoint makes Init load from a file instead of starting
    /// fresh.
    /// </summary>
    public void Save(string name, int saveID)
    {
        if (PlayerPrefs.GetInt("SavePoint", 0) == 0)
            PlayerPrefs.SetInt("SavePoint", saveID);
        else
            PlayerPrefs.SetInt("SavePoint", saveID + 2);
        SaveObj(name);
    }

    /// <summary>
    /// Entry point used by Init; it passes def and name straight to LoadObj.
    /// </summary>
    public void Load(bool def, string name)
    {
        LoadObj(def, name);
    }
}
