/*
 * Keeps the player's progress, gold, boosters, lives, settings and assorted flags in
 * ObscuredPrefs, each under its own key, and merges that local progress with a cloud copy.
 * SyncPlayerStarsAndScores takes a UserData record, keeps the better star and score per level on
 * both sides, copies finished chests and invite rewards into local storage, then calls
 * SyncPlayerLevel. That method either raises the local reached level or, while the Facebook login
 * is active, uploads the whole local record through FirebaseDB. saveGame records a cleared level
 * and sends a new best score upstream, and the lives methods keep the stored count in step with
 * TimerManager.
 */
using Cat;
using CodeStage.AntiCheat.ObscuredTypes;
using ALLATRO.Sdk.Helper.FacebookHelper;
using MasterChief;
using System;
using System.Collections.Generic;
using UnityEngine;
using static Cat.FirebaseDB;

[Singleton("PlayerDataManager", true)]
public class PlayerDataManager : Singleton<PlayerDataManager>
{
    /// <summary>
    /// Set by SyncPlayerStarsAndScores when the cloud list holds an empty level, and read by
    /// SyncPlayerLevel in that same sync.
    /// </summary>
    bool isFirstTime;

    /// <summary>
    /// Raw cloud scores and stars as they came in, one entry per merged level, taken before the
    /// merge changes them; rebuilt on each sync.
    /// </summary>
    public List<int> userJsonScore = new List<int>();
    public List<int> userJsonStar = new List<int>();

    public override void Awake()
    {
        base.Awake();
        Instance.Init();
    }

    /// <summary>
    /// Grants 100 gold only when the balance is zero or below and Cat.Helper reports a first login,
    /// so a player who already has gold gets nothing.
    /// </summary>
    public void AddFirstGold()
    {
        if (getGold() <= 0 && Cat.Helper.IsFirstLogin())
        {
            addGold(100);
        }
    }

    /// <summary>
    /// level is the last cloud level index. Example: stored reached level 4 and 3 cloud levels give
    /// level 2, which is not above 4, so the upload branch runs and sends levels 0 to 4. With 7
    /// cloud levels, level 6 is above 4, so the reached level becomes 6, unless isFirstTime is set,
    /// in which case nothing happens.
    /// </summary>
    private void SyncPlayerLevel(int level)
    {
        float levelReached = getLevelReached();
        if (level > levelReached && !isFirstTime)
        {
            saveLevelReached(level);
        }
        else if (level <= levelReached)
        {
            // The upload happens only while logged in to Facebook; otherwise the merged local data
            // stays on the device only.
            if (Singleton<FbController>.Instance.IsLoggedIn())
            {
                List<LevelData> levels = new List<LevelData>();
                List<ChestData> chests = new List<ChestData>();
                List<InviteData> invites = new List<InviteData>();
                // Sends every level from 0 to the reached level inclusive; with the default
                // reached level of -1 the list stays empty.
                for (int i = 0; i <= levelReached; i++)
                {
                    int score = getScore(i);
                    int star = getStar(i);
                    LevelData levelData = new LevelData(score, star);
                    levels.Add(levelData);
                }
                // Walks maps 1 to 4 and chests 1 to 3, sending only the chests whose state is 3,
                // the same value the sync writes back for finished chests.
                for (int i = 1; i <= 4; i++)
                {
                    for (int j = 1; j <= 3; j++)
                    {
                        if (getChestInfor(i, j) == 3)
                        {
                            ChestData chestData = new ChestData(i, j);
                            chests.Add(chestData);
                        }
                    }
                }

                // Invite reward slots 0 to 5; only the ones marked done are sent.
                for (int i = 0; i < 6; i++)
                {
                    if (getFriendRewardProgresAtIndex(i))
                    {
                        InviteData invite = new InviteData(i);
                        invites.Add(invite);
                    }
                }

                // The record pairs the Facebook user id with the Firebase user's display name and
                // email, so both logins must be active here.
                UserData userData = new UserData(Singleton<FbController>.Instance.LoggedInUserInfo.Id, FirebaseDB.Instance.user.DisplayName, FirebaseDB.Instance.user.Email, levels, chests, invites);
                FirebaseDB.Instance.SaveAllUserData(userData, null);
            }
        }
    }

    /// <summary>
    /// Merge rule per level: the higher value wins. If the local value is higher it is written into
    /// userData in memory only; otherwise the cloud value is saved locally. Example: local star 2
    /// and cloud star 3 save 3 locally; local 3 and cloud 1 change userData to 3.
    /// </summary>
    public void SyncPlayerStarsAndScores(UserData userData)
    {
        // Reset on every call so a flag left over from a previous sync cannot block the level
        // update.
        isFirstTime = false;
        userJsonScore = new List<int>();
        userJsonStar = new List<int>();

        for (int i = 0; i < userData.levels.Count; i++)
        {
            // A level with both star and score at zero ends the merge, so later cloud levels are
            // ignored. It also sets isFirstTime, which stops SyncPlayerLevel from raising the
            // reached level in this sync.
            if (userData.levels[i].star == 0 && userData.levels[i].score == 0)
            {
                isFirstTime = true;
                break;
            }

            int currentLevelScore = getScore(i);
            int currentLevelStar = getStar(i);

            userJsonScore.Add(userData.levels[i].score);
            userJsonStar.Add(userData.levels[i].star);

            if (currentLevelStar > userData.levels[i].star)
            {
                userData.levels[i].star = currentLevelStar;
            }
            else
            {
                saveStar(i, userData.levels[i].star);
            }

            if (currentLevelScore > userData.levels[i].score)
            {
                userData.levels[i].score = currentLevelScore;
            }
            else
            {
                saveScore(i, userData.levels[i].score);
            }
        }

        if (userData.chests != null)
        {
            for(int j = 0;  j < userData.chests.Count; j++)
            {
                ChestData chestData = userData.chests[j];
                // Chests are only ever set to state 3 here, never lowered, so a chest finished on
                // either side stays finished.
                if(getChestInfor(chestData.map, chestData.chest) != 3)
                {
                    setChestInfo(chestData.map, chestData.chest, 3);
                }
            }
        }

        if (userData.invites != null)
        {
            for(int j = 0; j < userData.invites.Count; j++)
            {
                InviteData inviteData = userData.invites[j];
                // Invite rewards only go from not done to done; a cloud record never clears a
                // local one.
                if(!getFriendRewardProgresAtIndex(inviteData.invite))
                {
                    setFriendRewardProgressToDone(inviteData.invite);
                }
            }
        }

        // Passes the index of the last cloud entry, counting entries after an empty level that
        // stopped the loop; an empty level list passes -1.
        SyncPlayerLevel(userData.levels.Count - 1);
    }

    private void Update()
    {
        // The D key wipes every save, in development builds only.
        if(Debug.isDebugBuild && Input.GetKeyDown(KeyCode.D))
        {
            ObscuredPrefs.DeleteAll();
            PlayerPrefs.DeleteAll();
        }
    }

    /// <summary>
    /// Save game when user clear 1 stage (chiến thắng 1 màn chơi)
    /// </summary>
    /// <param name="level"></param>
    /// 
    /// <param name="star"></param>
    /// <param name="score"></param>

    public void saveGame(int level, int star, int score)
    {
        //save current level reach.
        if (level > getLevelReached())
        {
            // Only raises the stored value, unlike saveLevelReached, which writes whatever it
            // gets.
            ObscuredPrefs.SetInt(StringParameters.highestLevelPassed, level);
        }

        //save new star acchieve if it is bigger than old record
        if (getStar(level) < star)
        {
            ObscuredPrefs.SetInt((StringParameters.star + level), star);
        }

        //save new score acchieve if it is bigger than old record
        if (getScore(level) < score)
        {
            //save new score
            ObscuredPrefs.SetInt((StringParameters.score + level), score);

            // A cloud write happens only when the score beats the stored best; a better star with
            // an equal or lower score is saved locally only.
            if (Singleton<FbController>.Instance.IsLoggedIn())
            {
                if (Singleton<FbController>.Instance.LoggedInUserInfo != null)
                {
                    FirebaseDB.Instance.SaveUserData(Singleton<FbController>.Instance.LoggedInUserInfo.Id, level, score, star, null);
                }
            }
        }
    }

    /// <summary>
    /// Save highest level user could play.
    /// </summary>
    /// <param name="curLevel"></param>

    public void saveLevelReached(int curLevel)
    {
        // Writes unconditionally, so a smaller value lowers the stored reached level.
        ObscuredPrefs.SetInt(StringParameters.highestLevelPassed, curLevel);
    }

    public void saveStar(int level, int star)
    {
        ObscuredPrefs.SetInt((StringParameters.star + level), star);
    }

    public void saveScore(int level, int score)
    {
        ObscuredPrefs.SetInt((StringParameters.score + level), score);
    }

    /// <summary>
    /// save recent game user have play
    /// </summary>
    /// <param name="level"></param>
    public void saveRecentLevel(int level)
    {
        ObscuredPrefs.SetInt(StringParameters.recentLevel, level);
    }

    /// <summary>
    /// save music effect state. (Trang thai am thanh hieu ung)
    /// </summary>
    /// <param name="state"></param>
    public void saveSE(bool state)
    {
        ObscuredPrefs.SetBool(StringParameters.soundEffect, state);
    }

    /// <summary>
    /// save background music state. (Trang thai phat nhac nen)
    /// </summary>
    /// <param name="state"></param>
    public void saveBGM(bool state)
    {
        ObscuredPrefs.SetBool(StringParameters.backgroudMusic, state);
    }

    /// <summary>
    /// Refuses any change that would push the balance below zero and returns false. Example:
    /// balance 30 with amount -50 gives -20, so the balance stays 30; amount -20 leaves 10 and
    /// returns true.
    /// </summary>
    public bool addGold(int amount)
    {
        if (getGold() + amount >= 0)
        {
            ObscuredPrefs.SetInt(StringParameters.currentGolds, (getGold() + amount));
            return true;
        }
        else
        {
            ObscuredPrefs.SetInt(StringParameters.currentGolds, (getGold()));
            return false;
        }
    }

    /// <summary>
    /// save the latest time Lives ticker run while user actually quit the game.
    /// (Luu lai thoi gian ket thuc tro choi, thay timer ngung hoat dong)s
    /// </summary>
    /// <param name="time"></param>
    public void saveTimeQuit(ulong time)
    {
        ObscuredPrefs.SetULong(StringParameters.latestTimerSaved, time);

    }

    /// <summary>
    /// save current excess after subtracting number of lives for player's playing.
    /// </summary>
    /// <param name="live"></param>
    public void SaveCurrentLives(int live)
    {
        ObscuredPrefs.SetInt(StringParameters.currentLives, live);
    }

    public void loseLive()
    {
        // While infinite lives are active a loss costs nothing; otherwise TimerManager handles the
        // loss.
        if (getInfinityLiveStatus() == true)
        {
            return;
        }
        else
        {
            Singleton<TimerManager>.Instance.loseLive();
        }

    }

    public void giveLive(int amount)
    {
        int lives = getCurrentLives();
        // Adds to the stored count with no upper cap, then copies the result into TimerManager so
        // both agree.
        ObscuredPrefs.SetInt(StringParameters.currentLives, (amount + lives));
        Singleton<TimerManager>.Instance.lives = getCurrentLives();
        // At 5 lives or more the timer is reset. Example: 3 stored lives plus 2 gives 5, so the
        // reset runs; 3 plus 1 gives 4 and the timer keeps running.
        if (Singleton<TimerManager>.Instance.lives >= 5)
        {
            Singleton<TimerManager>.Instance.reset();
        }
    }

    public void resetLive()
    {
        Singleton<TimerManager>.Instance.reset();
    }

    public void saveInfinityLiveStatus(bool isActive)
    {
        ObscuredPrefs.SetBool(StringParameters.infinityLiveStatus, isActive);
    }

    public void saveInfinityLiveDuration(float duration)
    {
        ObscuredPrefs.SetFloat(StringParameters.infinityLiveRemainningTime, duration);
    }

    public void saveUploadedUserDataToServer(bool isUpload)
    {
        ObscuredPrefs.SetBool(StringParameters.isSyncUserDataToServer, isUpload);
    }

    public void SetNumberLoseLevel(int level, int numberLose)
    {
        ObscuredPrefs.SetInt(StringParameters.LOSE_LEVEL + level, numberLose);
    }

    public void SetNumberLoseNoResetLevel(int level, int numberLose)
    {
        // These per-level lose counters and time stamps use fixed string keys with the level
        // number appended, separate from the LOSE_LEVEL counter above.
        ObscuredPrefs.SetInt("LOSE_LEVL_NO_RESET" + level, numberLose);
    }

    public void SetTimeMakeEasyLevel(int level, string time)
    {
        ObscuredPrefs.SetString("CHEKC_TIME_LOSE" + level, time);
    }

    public void SetTimeLoseFirstLevel(int level, string time)
    {
        ObscuredPrefs.SetString("CHECK_LOSE_FIRST_LEVEl" + level, time);
    }

    public void SetTimeLoseThreetLevel(int level, string time)
    {
        ObscuredPrefs.SetString("CHECK_LOSE_THREE_LEVEl" + level, time);
    }

    public void SaveSpendGold(bool isSpend)
    {
        // Choosing true also stamps the current local time, in the current culture's default
        // DateTime format, into the key GetCheckThreeDay reads.
        ObscuredPrefs.SetBool("Check spend gold", isSpend);
        if (isSpend)
        {
            SaveTimeToSale(DateTime.Now.ToString());
        }
    }

    public void SaveTimeToSale(string time)
    {
        ObscuredPrefs.SetString("CheckThreeDay", time);
    }

    public int getLevelReached()
    {
        // -1 means no level has been reached yet, which keeps the sync loops over levels empty.
        return ObscuredPrefs.GetInt(StringParameters.highestLevelPassed, -1);
    }

    public int getStar(int level)
    {
        return ObscuredPrefs.GetInt(StringParameters.star + level, 0);
    }

    public int getScore(int level)
    {
        return ObscuredPrefs.GetInt(StringParameters.score + level, 0);
    }

    public int getRecentLevel()
    {
        // With nothing saved the recent level is 1, and sound effects and music are on.
        return ObscuredPrefs.GetInt(StringParameters.recentLevel, 1);
    }

    public bool getSE()
    {
        return ObscuredPrefs.GetBool(StringParameters.soundEffect, true);
    }

    public bool getBGM()
    {
        return ObscuredPrefs.GetBool(StringParameters.backgroudMusic, true);
    }

    public int getGold()
    {
        return ObscuredPrefs.GetInt(StringParameters.currentGolds, 0);
    }

    public int getCurrentLives()
    {
        return ObscuredPrefs.GetInt(StringParameters.currentLives, 0);
    }

    public ulong getTimeQuit()
    {
        return ObscuredPrefs.GetULong(StringParameters.latestTimerSaved, 0);
    }

    public float getTimeCountered()
    {
        return ObscuredPrefs.GetFloat(StringParameters.timeCountered, 0);
    }

    public bool getInfinityLiveStatus()
    {
        return ObscuredPrefs.GetBool(StringParameters.infinityLiveStatus, false);
    }

    public float getInfinityLiveDuration()
    {
        return ObscuredPrefs.GetFloat(StringParameters.infinityLiveRemainningTime, 0);
    }

    public bool getUploadedUserDataToServer()
    {
        return ObscuredPrefs.GetBool(StringParameters.isSyncUserDataToServer, false);
    }

    public int GetNumberLoseLevel(int level)
    {
        return ObscuredPrefs.GetInt(StringParameters.LOSE_LEVEL + level, 0);
    }

    public int GetNumberLoseLevelNoReset(int level)
    {
        return ObscuredPrefs.GetInt("LOSE_LEVL_NO_RESET" + level, 0);
    }

    public string GetTimeFirstLose(int level)
    {
        return ObscuredPrefs.GetString("CHECK_LOSE_FIRST_LEVEl" + level);
    }

    public string GetTimeThreeLose(int level)
    {
        return ObscuredPrefs.GetString("CHECK_LOSE_THREE_LEVEl" + level);
    }

    public string GetTimeMakeEasy(int level)
    {
        return ObscuredPrefs.GetString("CHEKC_TIME_LOSE" + level);
    }

    public bool GetSpendGold()
    {
        return ObscuredPrefs.GetBool("Check spend gold", false);
    }

    public string GetCheckThreeDay()
    {
        return ObscuredPrefs.GetString("CheckThreeDay");
    }

    public int GetNumberLose()
    {
        return ObscuredPrefs.GetInt("NumberLose");
    }

    public bool GetSale()
    {
        return ObscuredPrefs.GetBool("Sale");
    }

    public void SetStartCheckOneDay(string time)
    {
        ObscuredPrefs.SetString("CheckOneDay", time);
    }

    public string GetCheckOneDay()
    {
        return ObscuredPrefs.GetString("CheckOneDay");
    }

    public void SaveNumberLose(int number)
    {
        ObscuredPrefs.SetInt("NumberLose", number);
    }

    public void SaveSale(bool isSale)
    {
        ObscuredPrefs.SetBool("Sale", isSale);
    }

    public int getSpinning()
    {
        return ObscuredPrefs.GetInt("spinning", 0);
    }

    public void setSpinning(int value)
    {
        ObscuredPrefs.SetInt("spinning", value);
    }

    public int getChestInfor(int mapIndex, int chestIndex)
    {
        // Unsaved chests read as state 1, so a chest counts as finished only once state 3 has been
        // written.
        return ObscuredPrefs.GetInt("Map+" + mapIndex + "Chest" + chestIndex, 1);
    }

    public void setChestInfo(int mapIndex, int chestIndex, int chestAtLevel)
    {
        ObscuredPrefs.SetInt("Map+" + mapIndex + "Chest" + chestIndex, chestAtLevel);
    }

    public void updateBooster(int type, int amount)
    {
        // type indexes the array Enum.GetValues returns, which is sorted by underlying value, and
        // the key is that member's name; an index outside the array throws.
        var boosterTypes = Enum.GetValues(typeof(BoosterType)) as BoosterType[];
        int numberBooster = ObscuredPrefs.GetInt(boosterTypes[type].ToString(), 0);
        numberBooster += amount;
        // Counts never go negative: 2 boosters with amount -5 store 0.
        if (numberBooster <= 0)
        {
            numberBooster = 0;
        }
        ObscuredPrefs.SetInt(boosterTypes[type].ToString(), numberBooster);
    }
    public int getBooster(int type)
    {
        var boosterTypes = Enum.GetValues(typeof(BoosterType)) as BoosterType[];
        return ObscuredPrefs.GetInt(boosterTypes[type].ToString(), 0);
    }

    public bool updateBonusMoveLeft(int amout)
    {
        int bonusMoveLeft = getBonusMoveLeft();
        // Unlike updateBooster this does not clamp: a change that would go below zero is refused,
        // nothing is written, and false is returned.
        if (bonusMoveLeft + amout >= 0)
        {
            ObscuredPrefs.SetInt("updateBonusMoveLeft", (bonusMoveLeft + amout));
            return true;
        }
        else
        {
            return false;
        }
    }

    public int getBonusMoveLeft()
    {
        return ObscuredPrefs.GetInt("updateBonusMoveLeft", 0);
    }

    public void setFriendRewardProgressToDone(int index)
    {
        ObscuredPrefs.SetBool("FriendInviteReward" + index, true);
    }

    public bool getFriendRewardProgresAtIndex(int index)
    {
        return ObscuredPrefs.GetBool("FriendInviteReward" + index);
    }

    public bool isLoggedInFacebookOnce()
    {
        return ObscuredPrefs.GetBool("loggedinfacebook");
    }

    public void setLoggedInFacebookOnce(bool stage)
    {
        ObscuredPrefs.SetBool("loggedinfacebook", stage);
    }

    public bool ContainKey(string key)
    {
        return ObscuredPrefs.HasKey(key);
    }

    public void LogEvent(string event1st, string event2nd, string event3rd)
    {
        
    }

    public void LogEvent(string event1st, string event2nd, string event3rd, int amount)
    {
     
    }

    public void SetFinishedRateGame(bool isFinished)
    {
        ObscuredPrefs.SetBool(StringParameters.FINISHED_RATE_GAME, isFinished);
    }

    public bool CheckFinishedRateGame()
    {
        return ObscuredPrefs.GetBool(StringParameters.FINISHED_RATE_GAME, false);
    }

    public void SaveNumberBuySaleBooster(int idBooster, int number)
    {
        ObscuredPrefs.SetInt("CHECK_BUY_SALE_BOOSTER" + idBooster, number);
    }

    public int GetNumberBuySaleBooster(int id)
    {
        return ObscuredPrefs.GetInt("CHECK_BUY_SALE_BOOSTER" + id);
    }

    public void SaveNumberPrestartBooster(int id, int count)
    {
        ObscuredPrefs.SetInt("PrestartBooster" + id, count);
    }

    public int GetNumberPrestartBooster(int id)
    {
        // Each prestart booster starts with 3 when no count has been saved.
        return ObscuredPrefs.GetInt("PrestartBooster" + id, 3);
    }
}
