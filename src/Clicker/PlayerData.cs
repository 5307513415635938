/*
 * Keeps the player's save state: soft and hard currency as BigInt, timers, planets and missions.
 * Each change goes through methods that call CallOnChanged, which bumps Version and raises
 * OnChanged for listeners. GetDict flattens the state into string pairs, with nested objects
 * written through JsonUtility. Newtonsoft serialization sees the currencies only through their
 * string mirrors, which the serialization callbacks fill and parse back. PlayerTimers, PlayerTimer
 * and MissionsSave cooperate through Core.Player: missions own a timer by id, and ClearTimers
 * prunes finished timers but keeps the one belonging to the mission in progress. After PlanetsSave
 * is replaced or loaded, Init must run to rebuild its planet lookup.
 */
using Newtonsoft.Json;
using Swensen;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using UnityEngine;

namespace Clicker
{
    /// <summary>
    /// Хранилище данных для пользователя
    /// </summary>
    public class PlayerData
    {
        /// <summary>
        /// DefaultStart writes this value into GlobalVersion. The constructor leaves GlobalVersion
        /// at 0.
        /// </summary>
        public const int GLOBAL_VERSION_VALUE = 76;

        /// <summary>
        /// These names are the keys of the map GetDict returns, one per saved field.
        /// </summary>
        public const string MONEYSOFT = "MoneySoft";
        public const string MONEYHARD = "MoneyHard";
        public const string TIMERS = "Timers";
        public const string PLANETS_SAVE = "PlanetsSave";
        public const string NO_ADS = "NoAds";
        public const string VERSION = "Version";
        public const string GLOBAL_VERSION = "GlobalVersion";
        public const string STARTER_PACK = "StarterPack";
        public const string MISSIONS = "Missions";

        /// <summary>
        /// Newtonsoft skips the BigInt fields. They are saved through MoneySoftStr and
        /// MoneyHardStr, which OnSerializingMethod fills and OnDeserializedMethod parses.
        /// </summary>
        [JsonIgnore]
        public BigInt MoneySoft;

        [JsonIgnore]
        public BigInt MoneyHard;

        public string MoneySoftStr;
        public string MoneyHardStr;

        public PlayerTimers Timers;

        public PlanetsSave PlanetsSave;

        public MissionsSave Missions;

        public int NoAds;

        /// <summary>
        /// Версия сохранения (увеличивается при каждом изменении)
        /// </summary>
        public long Version;

        /// <summary>
        /// Set to GLOBAL_VERSION_VALUE only by DefaultStart, and copied by CopyPlayerFrom.
        /// </summary>
        public int GlobalVersion;

        /// <summary>
        /// Set to true by DefaultStart and by CopyPlayerFrom, and never reset here.
        /// </summary>
        public bool Initialized { get; set; }

        /// <summary>
        /// Only DefaultStart sets this to true. CopyPlayerFrom leaves it unchanged.
        /// </summary>
        public bool DefaultData { get; set; }

        public int StarterPack;

        


        
        /// <summary>
        /// Raised by CallOnMergeBonus. The Call methods check for null first, so raising with no
        /// subscribers is a no-op.
        /// </summary>
        public event OnMergeBonusEvent OnMergeBonus;

        public event OnPlayerDataChanged OnChanged;

        public event OnNewCreatureInCollection OnNewCreatureInCollection;

        /// <summary>
        /// Starts with zero balances and empty saves. Timers.timers is created here because
        /// AddTimer and GetTimerById use it without a null check.
        /// </summary>
        public PlayerData()
        {
            MoneySoft = 0;
            MoneyHard = 0;

            NoAds = 0;

            Version = 0;

            StarterPack = 0;

            Missions = new MissionsSave();


            PlanetsSave = new PlanetsSave();
            Timers = new PlayerTimers();
            Timers.timers = new List<PlayerTimer>();
        }

        /// <summary>
        /// Rebuilds PlanetsSave's id lookup from its planets list. It throws if PlanetsSave is null
        /// or two planets share an id.
        /// </summary>
        public void Init()
        {
            PlanetsSave.Init();
        }

        /// <summary>
        /// Очищает все ключи PlayerPrefs и ставит нулевые значения
        /// </summary>
        public void DefaultStart()
        {
            // This wipes every PlayerPrefs key before the state below is reset in memory.
            PlayerPrefs.DeleteAll();

            Initialized = true;
            DefaultData = true;

            PlayerPrefs.DeleteKey("timeOfLastBubbleSpawn");

            PlanetsSave = new PlanetsSave();
            Timers = new PlayerTimers();
            Timers.timers = new List<PlayerTimer>();
            MoneySoft = 0;
            MoneyHard = 0;
            NoAds = 0;
            StarterPack = 0;
            Missions = new MissionsSave();
            Version = 0;

            // Both calls pass callEvent false, so resetting raises no OnChanged and Version stays
            // 0. AddPlanet still sends its planet-unlock analytics event for planet 1.
            PlanetsSave.SetCurrentPlanet(1, false);
            PlanetsSave.AddPlanet(1, false);

            GlobalVersion = GLOBAL_VERSION_VALUE;

            // AddPlanet already put planet 1 in the lookup. Init rebuilds the same single entry
            // from the list.
            Init();
        }

        /// <summary>
        /// Копирует данные игрока в себя 
        /// </summary>
        public void CopyPlayerFrom(PlayerData player)
        {
            // Timers, PlanetsSave and Missions are class instances, so they are shared with the
            // source player after this, not duplicated. No OnChanged is raised and Version takes
            // the source's value.
            MoneySoft = player.MoneySoft;
            MoneyHard = player.MoneyHard;
            Timers = player.Timers;
            PlanetsSave = player.PlanetsSave;
            NoAds = player.NoAds;
            Version = player.Version;
            GlobalVersion = player.GlobalVersion;
            StarterPack = player.StarterPack;

            Missions = player.Missions;

            // Rebuilds the planet lookup from the copied PlanetsSave before the player is marked
            // initialized.
            Init();

            Initialized = true;
        }

        /// <summary>
        /// Produces one string per key: numbers through ToString, nested saves as JsonUtility JSON.
        /// JsonUtility does not serialize Dictionary fields, so planetsDic is not in PLANETS_SAVE.
        /// Whatever loads that JSON needs PlanetsSave.Init afterwards.
        /// </summary>
        public Dictionary<string, string> GetDict()
        {
            var dict = new Dictionary<string, string>();

            dict.Add(MONEYSOFT, MoneySoft.ToString());
            dict.Add(MONEYHARD, MoneyHard.ToString());
            dict.Add(TIMERS, JsonUtility.ToJson(Timers));
            dict.Add(PLANETS_SAVE, JsonUtility.ToJson(PlanetsSave));
            dict.Add(NO_ADS, NoAds.ToString());
            dict.Add(VERSION, Version.ToString());
            dict.Add(GLOBAL_VERSION, GlobalVersion.ToString());
            dict.Add(STARTER_PACK, StarterPack.ToString());
            dict.Add(MISSIONS, JsonUtility.ToJson(Missions));

            return dict;
        }





        #region JsonSerializer
        /// <summary>
        /// Newtonsoft invokes these System.Runtime.Serialization callbacks. The string mirrors are
        /// refreshed just before writing and parsed back right after reading.
        /// </summary>
        [OnSerializing]
        internal void OnSerializingMethod(StreamingContext context)
        {

            MoneySoftStr = MoneySoft.ToString();
            MoneyHardStr = MoneyHard.ToString();
        }

        [OnDeserialized]
        internal void OnDeserializedMethod(StreamingContext context)
        {
            // An empty or missing string keeps the current value. For example, a save without
            // MoneySoftStr leaves MoneySoft at the 0 the constructor set.
            if (!string.IsNullOrEmpty(MoneySoftStr))
            {
                MoneySoft = BigInt.Parse(MoneySoftStr);
            }

            if (!string.IsNullOrEmpty(MoneyHardStr))
            {
                MoneyHard = BigInt.Parse(MoneyHardStr);
            }
        }

        #endregion


        /// <summary>
        /// Удаляет завершенные таймеры из списка PlayerData.Timers
        /// </summary>
        public void ClearTimers()
        {
            // Null timers or a null list leave nothing to prune, so the method returns quietly.
            if (Timers == null)
                return;

            if (Timers.timers == null)
                return;

            // The loop walks backwards so RemoveAt does not shift entries that are still
            // unvisited.
            for (int i = Timers.timers.Count - 1; i >= 0; i--)
            {
                var timer = Timers.timers[i];

                if (timer.IsFinished)
                {
                    bool isMissionTimer = false;

                    if (Missions != null)
                    {
                        if (Missions.missionInProgress != null)
                        {
                            // The finished timer of the mission in progress is kept.
                            // MissionsSave.IsInProgress and MinusTime look it up by id, and
                            // HasActiveMission stays true until FinishMission.
                            if (Missions.missionInProgress.timerId == timer.tId)
                            {
                                isMissionTimer = true;
                            }
                        }
                    }

                    if (!isMissionTimer)
                    {
                        Timers.timers.RemoveAt(i);
                    }
                }
            }
        }

        /// <summary>
        /// Оповещает столкнувшихся существ о том, что произошло слияние
        /// </summary>
        public void CallOnMergeBonus()
        {
            if (OnMergeBonus != null)
                OnMergeBonus();
        }

        /// <summary>
        /// Оповещает подписавшихся на события о том, что Player Data была изменена
        /// </summary>
        public void CallOnChanged()
        {
            // Version is bumped before listeners run, so every change counts once per call. For
            // example, CreateMission bumps it twice: once in AddTimer and once itself.
            Version++;

            if (OnChanged != null)
                OnChanged();
        }

        /// <summary>
        /// Оповещает подписавшихся на события о том, что новое существо открылось в коллекции
        /// </summary>
        public void CallOnNewCreatureInCollection(int creatureId)
        {
            if (OnNewCreatureInCollection != null)
                OnNewCreatureInCollection(creatureId);
        }

        /// <summary>
        /// Добавляет валюту
        /// </summary>
        public void AddMoney(MoneyType type, BigInt number)
        {
            // No sign or range check is made, so a negative number lowers the balance. A type
            // matched by neither case changes nothing but still raises OnChanged.
            switch (type)
            {
                case MoneyType.Soft: MoneySoft += number; break;
                case MoneyType.Hard: MoneyHard += number; break;
            }

            CallOnChanged();
        }

        /// <summary>
        /// Добавляет валюту и информацию о добавлении твердой валюты отправляет в Analytics
        /// </summary>
        public void AddMoney(MoneyType type, BigInt number, GameCategory category, GameScreen screen, string itemId)
        {
            switch (type)
            {
                case MoneyType.Soft:
                    MoneySoft += number;
                    break;
                case MoneyType.Hard:
                    MoneyHard += number;
                    // Only hard-currency gains are reported here, with the BigInt amount cast to
                    // int.
                    Core.Analytics.SendHardEvent(category, screen, itemId, (int)number);
                    break;
            }

            CallOnChanged();
        }

        /// <summary>
        /// Сравнивает имеющиеся валюты игрока с валютами на покупку
        /// </summary>
        public bool EnoughMoney(MoneyType type, BigInt number)
        {
            // A type matched by neither case counts as not enough.
            switch (type)
            {
                case MoneyType.Soft: return MoneySoft >= number;
                case MoneyType.Hard: return MoneyHard >= number;
            }

            return false;
        }

        /// <summary>
        /// Сравнивает имеющиеся валюты игрока с валютами на покупку
        /// </summary>
        public bool EnoughMoney(Price price)
        {
            return EnoughMoney(price.priceType, price.priceValue);
        }

        /// <summary>
        /// Снимает необходимое количество валют и отправляет в Analytics информацию о списании валют
        /// </summary>
        public bool SpendMoney(MoneyType type, BigInt number, GameCategory category, GameScreen screen, string itemId)
        {
            // When the balance is short, the method returns false before any change, analytics
            // call or event.
            if (!EnoughMoney(type, number))
                return false;

            switch (type)
            {
                case MoneyType.Soft:

                    MoneySoft -= number;

                    Core.Analytics.SendSoftEvent(category, screen, itemId, number);

                    break;

                case MoneyType.Hard:

                    MoneyHard -= number;

                    // Hard spending is reported as a negative int amount. Soft spending above
                    // reports the BigInt amount as is.
                    Core.Analytics.SendHardEvent(category, screen, itemId, -(int)number);

                    break;
            }

            CallOnChanged();

            return true;
        }

        /// <summary>
        /// Снимает необходимое количество валют по прайсу и отправляет в Analytics информацию о списании валют
        /// </summary>
        public bool SpendMoney(Price price, GameCategory category, GameScreen screen, string itemId)
        {
            return SpendMoney(price.priceType, price.priceValue, category, screen, itemId);
        }

        /// <summary>
        /// Collects every epoch reachable after epochId. The result is locked only if each of them
        /// appears in some planet's epochs, and it reads Core.Player's planets, not this
        /// instance's. For example, with next epochs [5, 6] and planets holding only 5, epoch 6 is
        /// missing and the result is false. An epoch with no successors is always locked.
        /// </summary>
        public bool IsEpochLocked(int epochId)
        {
            //Предполагаем, что эпоха не открыта
            var nextEpochs = getNextEpochs(epochId);

            bool isLocked = true;

            foreach (var e in nextEpochs)
            {
                bool existInPlanets = false;

                foreach (var pp in Core.Player.PlanetsSave.planets)
                {
                    if (pp.epochs.Contains(e))
                        existInPlanets = true;
                }

                if (!existInPlanets)
                {
                    isLocked = false;
                }
            }

            return isLocked;
    	}

    	/// <summary>
    	/// Walks the next-epoch links depth-first and records each id before its own successors. An
    	/// epoch reachable by two paths is listed once per path, so 1→[2,3] with 2→[3] yields
    	/// [2,3,3]. Each link is followed without a visited check.
    	/// </summary>
    	private int[] getNextEpochs(int epochId)
        {
            var epoch = Core.GameData.Epochs.GetById(epochId);

            List<int> list = new List<int>();

            if (epoch.nextEpochs != null)
            {
                foreach (var id in epoch.nextEpochs)
                {
                    list.Add(id);
                    list.AddRange(getNextEpochs(id));
                }
            }

            return list.ToArray();
        }
    }

    /// <summary>
    /// Хранит данные по таймерам пользоваля: сколько всего времени осталось, когда последний раз обновил данные таймера на сервере и т.д.
    /// </summary>
    [Serializable]
    public class PlayerTimers
    {
        /// <summary>
        /// id следующего таймера
        /// </summary>
        public int nextTimerId;

        /// <summary>
    	/// Дата регистрации
    	/// </summary>
    	public long t0;

    	/// <summary>
    	/// Время последней записи
    	/// </summary>
        public long t1;

        /// <summary>
    	/// Время стартового пакета
    	/// </summary>
        public long t2;

    	/// <summary>
    	/// Записывает дни в которых была забрана награда VIP
    	/// </summary>
    	public List<long> vipDailyRewards;

        public long vipActivationTime;

        public long lastTakenX4Booster;

        public long lastTakenX2Booster;

        public int incomeBoosterTimerId;

        public int incomeX4BoosterTimerId;

        public int discountBoosterTimerId;

        public int bubbleBoosterTimerId;

        /// <summary>
        /// The alias properties read and write the short fields t0, t1 and t2, which are what gets
        /// serialized.
        /// </summary>
        public long registrationTime
        {
            get { return t0; }
            set { t0 = value; }
        }

        public long lastActionTime
        {
            get { return t1; }
            set { t1 = value; }
        }

        public long starterPackTime
        {
            get { return t2; }
            set { t2 = value; }
        }

        /// <summary>
        /// Вызывается, при получении VIP награды, для добавления текущего дня к списку получения наград
        /// </summary>
        public void OnVipTaken()
        {
            // A null list is created on first use.
            if (vipDailyRewards == null)
                vipDailyRewards = new List<long>();

            vipDailyRewards.Add(Core.Time.DayUniqId);

            // After today's id is added, every other day's id is removed, so the list only ever
            // holds today's id. Taking the reward twice on one day leaves two copies.
            for (int i = vipDailyRewards.Count - 1; i >= 0; i--)
            {
                var d = vipDailyRewards[i];

                if (d != Core.Time.DayUniqId)
                    vipDailyRewards.RemoveAt(i);
            }

            Core.Player.CallOnChanged();
        }

        /// <summary>
        /// Возвращает true, если комплект был получен сегодня
        /// </summary>
        public bool IsVipTakenToday()
        {
            if (vipDailyRewards == null)
                return false;

            // Before Core.Time is initialized, the reward always counts as not taken.
            if (!Core.Time.Initialized)
                return false;

            var day = Core.Time.TicksToDayId(vipActivationTime);

            return vipDailyRewards.Contains(Core.Time.DayUniqId);
        }

        /// <summary>
        /// Создает новый таймер, добавляет его в список и возвращает созданный объект
        /// </summary>
        public PlayerTimer AddTimer(long seconds)
        {
            // Finished timers are pruned first, so ids of timers that ended earlier stop resolving
            // after this.
            Core.Player.ClearTimers();

            var timer = new PlayerTimer();
            // Ids are pre-incremented, so the first timer gets 1 and 0 is never assigned.
            timer.tId = ++nextTimerId;

            // Target and remaining start equal, meaning zero seconds have elapsed.
            // InitializeStartTime relies on this difference.
            timer.tTargetSeconds = timer.tSeconds = seconds;

            timers.Add(timer);

            Core.Player.CallOnChanged();

            return timer;
        }

        /// <summary>
        /// Возвращает таймер по его id, если он есть 
        /// </summary>
        public PlayerTimer GetTimerById(int id)
        {
            // A linear search returns null when the id is absent, for example after ClearTimers
            // removed that timer.
            foreach (var timer in timers)
            {
                if (timer.tId == id)
                    return timer;
            }

            return null;
        }

        public List<PlayerTimer> timers;
    }

    /// <summary>
    /// Хранит данные о времени, количестве времени и т.д. для игровых таймеров
    /// </summary>
    [Serializable]
    public class PlayerTimer
    {
        /// <summary>
        /// .NET ticks are 100 ns each, so one second is 10,000,000 ticks.
        /// </summary>
        private const long ticksInSecond = 10000000L;

        /// <summary>
        /// id таймера
        /// </summary>
    	public int tId;

        /// <summary>
        /// Целевое число секунд
        /// </summary>
        public long tTargetSeconds;

    	/// <summary>
    	/// Оставшееся число секунд
    	/// </summary>
        public long tSeconds;

        /// <summary>
        /// Тики времени сервера, когда метод InitializeStartTime использовался первый раз
        /// </summary>
        public long tStart;

        /// <summary>
        /// Тики времени сервера, когда метод InitializeStartTime или StepServerTime
        /// использовался последний раз
        /// </summary>
        public long lastTUpdate;

        /// <summary>
        /// На сколько секунд сдвинулось время налету
        /// </summary>
        public long tMinusSeconds;

        public bool IsFinished
        {
            get
            {
                return SecondsLeft <= 0;
            }
        }

        public int SecondsLeft
        {
            get
            {
                // Both values are truncated to int before subtracting. For example, tSeconds 100
                // and tMinusSeconds 30 give 70 seconds left.
                return ((int)tSeconds - (int)tMinusSeconds);
            }
        }

    	public void AddSeconds(long seconds)
    	{
            // Target and remaining both grow, so the elapsed time (target minus remaining) is
            // unchanged. A later StepServerTime keeps the extension.
            tTargetSeconds += seconds;
    		tSeconds += seconds;

    		Core.Player.CallOnChanged();
    	}

        public void MinusSeconds(int seconds)
        {
            // The skip is kept apart from tSeconds, so StepServerTime, which rewrites tSeconds,
            // does not undo it.
            tMinusSeconds += seconds;

            Core.Player.CallOnChanged();
        }

    	/// <summary>
    	/// The parameter shadows the field, so this.tStart is the stored value. OnChanged is raised
    	/// even when the start was already set and nothing changes.
    	/// </summary>
    	public void InitializeStartTime(long tStart)
    	{
    		//Работает только при первом вызове, потом выходит из метода
    		if (this.tStart == 0 )
    		{
    			Debug.Log("InitializeStartTime " + tStart);
    			lastTUpdate = tStart;

    			// The start is moved back by the seconds already elapsed. For example, with target
    			// 600 and tSeconds 500, tStart becomes the server ticks minus 100 × 10,000,000.
    			tStart -= (tTargetSeconds - tSeconds) * ticksInSecond;

    			this.tStart = tStart;

    			Debug.Log("InitializeStartTime " + this.tStart + " " + lastTUpdate);
    		}

    		Core.Player.CallOnChanged();
    	}

    	/// <summary>
    	/// Записывает на какое время сдвинулся таймер
    	/// </summary>
    	public void StepServerTime(long currTicks)
    	{
    		lastTUpdate = currTicks;

            // Elapsed whole seconds since tStart are subtracted from the target, and integer
            // division drops fractions. For example, 600 target and 250.7 s elapsed give 350. This
            // needs InitializeStartTime first, because with tStart 0 all of currTicks counts as
            // elapsed.
            tSeconds = tTargetSeconds - ( (currTicks - tStart) / ticksInSecond);

            Core.Player.CallOnChanged();
    	}

    	/// <summary>
    	/// Отминусовывает кол-во секунд от таймера
    	/// </summary>
    	public void Step(long tStep)
    	{
    		// This lowers tSeconds directly. The next StepServerTime recomputes tSeconds from
    		// server time and overwrites this step.
    		tSeconds -= tStep;
    		Core.Player.CallOnChanged();
    	}
    }



    [Serializable]
    public class MissionsSave
    {
        public MissionSave missionInProgress;

        /// <summary>
        /// Pre-incremented in CreateMission, so saved missions start at id 1 and a missionSaveId of
        /// 0 means none.
        /// </summary>
        public int nextMissionSavedId;

        public int tutorialMissionComplete;

        public bool IsTutorial()
        {
            // Stays true until the first FinishMission sets the flag to 1.
            return tutorialMissionComplete == 0;
        }

        public bool HasActiveMission()
        {
            return missionInProgress != null && missionInProgress.missionSaveId != 0;
        }

        /// <summary>
        /// Возвращает, есть ли в данный момент работающая миссия
        /// </summary>
        public bool IsInProgress()
        {
            // A mission whose timer has finished still counts as active but not in progress. It
            // stays that way until FinishMission, and ClearTimers keeps its timer meanwhile.
            if (!HasActiveMission())
                return false;

            var timer = Core.Player.Timers.GetTimerById(missionInProgress.timerId);

            if (timer == null)
                return false;


            
            if (timer.IsFinished)
                return false;

            return true;
        }

        /// <summary>
        /// Создает новую миссию по ее id
        /// </summary>
        /// <param name="missionId"></param>
        public void CreateMission(int missionId)
        {
            // GetMission throws for an unknown id. Any mission already in progress is replaced
            // without a check.
            var mission = Core.GameData.Missions.GetMission(missionId);

            var missionSave = new MissionSave();
            missionSave.missionSaveId = ++nextMissionSavedId;
            missionSave.missionId = missionId;
            missionSave.timerId = Core.Player.Timers.AddTimer(mission.durationSeconds).tId;

            missionInProgress = missionSave;

            Core.Player.CallOnChanged();
        }

        /// <summary>
        /// Отмечает сохраненную миссию как завершенную
        /// </summary>
        public void FinishMission()
        {
            // Once missionInProgress is null, its finished timer is no longer exempt and the next
            // ClearTimers removes it.
            missionInProgress = null;
            tutorialMissionComplete = 1;

            Core.Player.CallOnChanged();
        }

        /// <summary>
        /// Минусует секунды у текущей миссии
        /// </summary>
        public void MinusTime(int seconds)
        {
            // With no active mission or a missing timer, nothing happens. Otherwise OnChanged
            // fires twice, once inside MinusSeconds and once here.
            if (HasActiveMission())
            {
                var t = Core.Player.Timers.GetTimerById(missionInProgress.timerId);

                if(t!= null)
                {
                    t.MinusSeconds(seconds);

                    Core.Player.CallOnChanged();
                }
            }
        }
    }

    [Serializable]
    public class MissionSave
    {
        public int missionSaveId;

        public int missionId;

        public int timerId;
    }

    [Serializable]
    public class PlanetsSave
    {
        /// <summary>
        /// New planets are appended, so LastPlanet is the one added most recently.
        /// </summary>
        public List<PlanetSave> planets;

        public List<int> collection;

        /// <summary>
        /// Текущий выбранный id планеты
        /// </summary>
    	public int currentPlanetId;

        /// <summary>
        /// This private lookup is rebuilt by Init. CurrentPlanet and GetPlanet fall back to
        /// scanning planets when the lookup is null or lacks the id.
        /// </summary>
        Dictionary<int, PlanetSave> planetsDic;

        [JsonIgnore]
        public PlanetSave CurrentPlanet
        {
            get
            {
                // Returns null when no planet has currentPlanetId. The bubble, creature and
                // upgrade methods below dereference it without a check.
                if(planetsDic != null)
                {
                    if(planetsDic.ContainsKey(currentPlanetId))
                    {
                        return planetsDic[currentPlanetId];
                    }
                }

                if(planets != null)
                {
                    foreach (var p in planets)
                    {
                        if (p.planetId == currentPlanetId)
                            return p;
                    }
                }

                return null;

            }
        }

        [JsonIgnore]
        public PlanetSave LastPlanet
        {
            get
            {
                // This throws when planets is empty.
                return planets[planets.Count - 1];
            }
        }

        /// <summary>
        /// Throws if planets is null or holds two planets with the same id.
        /// </summary>
        public void Init()
        {
            planetsDic = new Dictionary<int, PlanetSave>();

            foreach (var p in planets)
            {
                planetsDic.Add(p.planetId, p);
            }
        }

        public PlanetsSave()
        {
            planetsDic = new Dictionary<int, PlanetSave>();
            collection = new List<int>();
            planets = new List<PlanetSave>();
        }

        public void AddBubble()
        {
            CurrentPlanet.bubbles++;

            Core.Player.CallOnChanged();
        }

        public void RemoveCreature(int id)
        {
            CurrentPlanet.creatures.Remove(id);

            Core.Player.CallOnChanged();
        }

        public void RemoveBubble()
        {
            // Decrements without a lower-bound check.
            CurrentPlanet.bubbles--;

            Core.Player.CallOnChanged();
        }

    	public PlanetSave GetPlanet(int id)
        {
            if (planetsDic != null)
            {
                if (planetsDic.ContainsKey(id))
                {
                    return planetsDic[id];
                }
            }

            if (planets != null)
            {
                foreach (var p in planets)
                {
                    if (p.planetId == id)
                        return p;
                }
            }

            return null;
        }

        public void AddPlanet(int id, bool callEvent = true)
        {
            // Both the lookup and the list are checked, so a planet that is in the list but
            // missing from the lookup is still not added twice.
            if (planetsDic.ContainsKey(id))
                return;

            foreach (var p in planets)
                if (p.planetId == id)
                    return;

            var planet = new PlanetSave(id);

            planets.Add(planet);

            planetsDic.Add(id, planet);

            // The unlock analytics event is sent even when callEvent is false.
            Core.Analytics.SendPlanetUnlockEvent(id);

            if (callEvent)
            if (Core.Player != null)
                Core.Player.CallOnChanged();
        }

        public void SetCurrentPlanet(int id, bool callEvent = true)
        {
            // The planet is not checked for existence. DefaultStart sets planet 1 as current
            // before adding it.
            currentPlanetId = id;

            if (callEvent)
            if (Core.Player != null)
                Core.Player.CallOnChanged();
        }

        public bool HasPlanet(int id)
        {
            // Scans the list only, not the lookup.
            foreach (var p in planets)
                if (p.planetId == id)
                    return true;

            return false;
        }


        public UpgradeProgressData GetUpgradeProgress(UpgradeType upgradeType)
        {
            return CurrentPlanet.GetUpgradeProgress(upgradeType);
        }


        public void Upgrade(UpgradeType upgradeType)
        {
            CurrentPlanet.Upgrade(upgradeType);
        }
    }
}
