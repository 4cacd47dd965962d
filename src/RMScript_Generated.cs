/*
 * Part of a map script that loads a scenario named by the "scenarioFile" variable, places its
 * objects, unlocks techs for the human player and registers triggers that show a demo-end protip.
 * Two builders, Core_MakeCampInArea and Core_MakeCampAtLoc, turn a factory unit into a spawner
 * camp: an army holding the factory, a repeating spawn trigger that deploys units into a second
 * army, and optional move, loop and delayed-start triggers. Each trigger condition and effect call
 * takes no trigger ID, so the order of calls decides which trigger it joins. Both builders share
 * m_CurrentCampIndex to keep generated names unique.
 */
using System.Collections.Generic;

public partial class RMScript : RandomMap
{

    Class playerGroupingClass = new Class("player Grouping");
    string m_PopupTextResourceBonus = "{61954}";
    /// <summary>
    /// Running indexes start at 1001 or 1 and are bumped by the code that uses them; only
    /// m_CurrentCampIndex is advanced in this file.
    /// </summary>
    int m_CurrentCTTriggerIndex = 1001;

    int m_CurrentCHTriggerIndex = 1001;

    int m_TechStatusActive = 2;
    int m_TechStatusObtainable = 1;

    /// <summary>
    /// Eight start entries; the three tables below also have eight rows of three, matched to this
    /// array by row.
    /// </summary>
    int[] m_TechData_Start = new int[8] { 74, 113, 780, 833, 1916, 1420, 1576, 2364 };
    int[,] m_TechData_Age = new int[8, 3] { { 0, 1, 2 }, { 110, 111, 112 }, { 773, 774, 775 }, { 830, 831, 832 }, { 1917, 1918, 1919 }, { 1483, 1418, 1419 }, { 1573, 1574, 1575 }, { 2365, 2366, 2367 } };

    int[,] m_TechData_ChampionAge = new int[8, 3] { { 0, 1498, 1179 }, { 110, 111, 112 }, { 1777, 1499, 1181 }, { 1757, 1500, 1180 }, { 1917, 1992, 1993 }, { 1483, 1501, 1505 }, { 1744, 1646, 1648 }, { 2365, 2467, 2468 } };
    /// <summary>
    /// Rows filled with -1 hold no entry; only the second and sixth rows carry values here.
    /// </summary>
    int[,] m_TechData_DummyAge = new int[8, 3] { { -1, -1, -1 }, { 442, 443, 444 }, { -1, -1, -1 }, { -1, -1, -1 }, { -1, -1, -1 }, { 1484, -1, -1 }, { -1, -1, -1 }, { -1, -1, -1 } };

    int m_CurrentAreaIndex = 1;

    /// <summary>
    /// Shared by both camp builders, so area and location camps never reuse a number: a first area
    /// camp is named UtilsCA_CAMPA_1001_..., and a following location camp UtilsCA_CAMPL_1002_....
    /// </summary>
    int m_CurrentCampIndex = 1001;

    int m_CurrentGroupIndex = 1001;

    int m_CurrentForceCompleteIndex = 1;

    int m_CurrentObjectIndex = 1;

    public Dictionary<string, TerrainData> terrainList = new Dictionary<string, TerrainData>();

    /// <summary>
    /// Population cap checked by every spawn trigger the camp builders create; spawning stops while
    /// the player is at 180 or more.
    /// </summary>
    int m_MaxPopAllowed = 180;
    int m_HumanPlayerID = 1;
    int m_EnemyPlayerID = 2;
    int m_DemoCivIndex = 3;
    /// <summary>
    /// Passed to GetTerrain in Main before the scenario is loaded.
    /// </summary>
    string m_DefaultTerrain = "Persian Rock";

    public Dictionary<TerrainPickerRegionType, AnimalCollective> animalList = new Dictionary<TerrainPickerRegionType, AnimalCollective>();

    /// <summary>
    /// Places one factory in spawnArea and builds its spawn trigger, returning that trigger's ID.
    /// Edge and class distance constraints are added only when their distances are above zero. Pass
    /// nPredefinedArmyID = -1 to have a new deploy army created.
    /// </summary>
    private int Core_MakeCampInArea(int playerID, string strFactoryUnit, string strDeployUnit, float nStartDelay, float nSpawnInterval, string strTargetLoc, bool bForceArmy, Class cSpawnerClass, Area spawnArea, float nEdgeDist, float nClassDist, string strCampGrouping, float offsetX, float offsetZ, bool bRotate, string strReqQuestVar, int MaintainCount, int nPredefinedArmyID)
    {
        // Returns -1 before any army or trigger is made and without advancing m_CurrentCampIndex.
        if (spawnArea == null || string.IsNullOrEmpty(strFactoryUnit))
        {
            return -1;
        }

        // Set up variables
        float factoryX = 0f;
        float factoryZ = 0f;
        string prefix = "UtilsCA_CAMPA_";
        string overrideFlag = "true";
        string triggerLoc = null;
        int moveTriggerID = -1;
        int loopTriggerID = -1;
        int spawnTriggerID = -1;
        int armyID = -1;

        // Create an army for this camp
        int deployArmyID = nPredefinedArmyID;
        if (deployArmyID == -1)
            deployArmyID = CreateArmy(playerID, prefix + m_CurrentCampIndex + "_ARMY_DEPLOY");

        // Create a factory object
        ObjectDef factoryObj = new ObjectDef(prefix + m_CurrentCampIndex + "_FACTORY");
        factoryObj.AddItem(strFactoryUnit, 1, 0.0f);

        factoryObj.AddToClass(cSpawnerClass);

        //add constraints (if any)
        if (nEdgeDist > 0f)
        {
            Constraint edgeDist = new EdgeDistanceConstraint(prefix + m_CurrentCampIndex + "_EDGE", spawnArea, nEdgeDist);
            factoryObj.AddConstraint(edgeDist);
        }

        if (nClassDist > 0f)
        {
            Constraint classDist = new ClassDistanceConstraint(prefix + m_CurrentCampIndex + "_CLASS", cSpawnerClass, nClassDist);
            factoryObj.AddConstraint(classDist);
        }
        
        // Place the object
        factoryObj.PlaceInArea(playerID, spawnArea, 1);

        // Reads the position back from the placed unit rather than the request, since placement
        // inside the area picks the spot; triggerLoc feeds both the spawn condition and the deploy
        // effect.
        GetUnitPosition(factoryObj.GetUnitPlacedOfPlayer(playerID), out factoryX, out factoryZ);
        triggerLoc = GetTriggerLocationString(factoryX, factoryZ);

        // Create an army holding the factory
        armyID = CreateArmy(playerID, prefix + m_CurrentCampIndex + "_ARMY_SPAWN");
        AddUnitsToArmy(playerID, armyID, factoryObj.mID);

        // Do grouping
        if (!string.IsNullOrEmpty(strCampGrouping))
        {
            // The grouping is laid out relative to the factory, shifted by offsetX and offsetZ,
            // and named with the same prefix and camp index.
            UtilsAH_AddGrouping(playerID, strCampGrouping, factoryX + offsetX, factoryZ + offsetZ, prefix, m_CurrentCampIndex, bRotate);
        }

        // If we have a target, create a move army trigger.
        if (!string.IsNullOrEmpty(strTargetLoc))
        {
            // Create a force move trigger for later on (if necessary)
            if (bForceArmy == true)
            {
                // The loop trigger re-sends the deploy army to the target every 19 seconds. Its ID
                // is handed to the move trigger's effect.
                loopTriggerID = CreateTrigger(prefix + m_CurrentCampIndex + "_TRIGGER_LOOP", false, false, true);
                TriggerCondition_Timer(19.0f);
                TriggerEffect_ArmyMove(playerID, deployArmyID, strTargetLoc, "true");
            }
            // Created with no conditions of its own; the spawn trigger fires it after each deploy.
            // Its move effect is given loopTriggerID, which stays -1 when bForceArmy is false.
            moveTriggerID = CreateTrigger(prefix + m_CurrentCampIndex + "_TRIGGER_MOVE", false, false);
            TriggerEffect_ArmyMove(playerID, deployArmyID, strTargetLoc, "true", loopTriggerID);
        }

        // Create a spawn trigger
        spawnTriggerID = CreateTrigger(prefix + m_CurrentCampIndex + "_TRIGGER_SPAWN", true, false, true);
        TriggerCondition_Timer(nSpawnInterval);

        // Add conditions
        if (armyID > -1)
        {
            // Spawning needs the army holding the factory to stay within 10 of the factory's
            // placed position.
            TriggerCondition_ArmyDistanceToPoint(playerID, armyID, triggerLoc, "<", 10.0f);
        }

        // A MaintainCount of zero or less adds no cap on how many deploy units the player may
        // have.
        if (MaintainCount > 0)
        {
            TriggerCondition_PlayerUnitCount(playerID, strDeployUnit, "<", MaintainCount);
        }

        // The named quest variable must be 0, so setting it to any other value holds this camp's
        // spawning.
        if (!string.IsNullOrEmpty(strReqQuestVar))
        {
            TriggerCondition_QuestVarCheck(strReqQuestVar, "==", 0);
        }

        TriggerCondition_PlayerPopulation(playerID, "<", m_MaxPopAllowed);
        // Every camp also halts once the shared ATTACK_COMPLETE quest variable is nonzero.
        TriggerCondition_QuestVarCheck("ATTACK_COMPLETE", "==", 0);

        TriggerEffect_ArmyDeploy(playerID, deployArmyID, strDeployUnit, triggerLoc, 1, overrideFlag);

        if (moveTriggerID > -1)
        {
            TriggerEffect_FireEvent(moveTriggerID);
        }

        // If there was a start delay add a trigger for that
        if (nStartDelay > 0.0f)
        {
            // Disables the spawn trigger just created, before the start trigger is made; the start
            // trigger then fires it once nStartDelay has elapsed.
            SetTriggerActive(false);

            CreateTrigger(prefix + m_CurrentCampIndex + "_TRIGGER_START", true, false);
            TriggerCondition_Timer(nStartDelay);
            TriggerEffect_FireEvent(spawnTriggerID);
        }

        // Increment camp index
        m_CurrentCampIndex++;

        return spawnTriggerID;
    }

    /// <summary>
    /// Same trigger layout as the area version, but the factory is optional and placed near a
    /// location, with caller-supplied constraints, min and max distance, and a loop delay in place
    /// of the fixed 19 seconds.
    /// </summary>
    private int Core_MakeCampAtLoc(int playerID, string strFactoryUnit, string strDeployUnit, float nStartDelay, float nSpawnInterval, string strTargetLoc, bool bForceArmy, Class cSpawnerClass, float locX, float locZ, string strCampGrouping, float offsetX, float offsetZ, bool bRotate, string strReqQuestVar, int MaintainCount, List<Constraint> factoryConstraints, float minFactoryDistance, float maxFactoryDistance, float nLoopDelay, int nPredefinedArmyID)
    {
        // Set up variables
        float factoryX = 0f;
        float factoryZ = 0f;
        string prefix = "UtilsCA_CAMPL_";
        string overrideFlag = "true";
        string triggerLoc = null;
        int loopTriggerID = -1;
        int moveTriggerID = -1;
        int spawnTriggerID = -1;
        int spawnArmyID = -1;

        // Create an army for this camp
        int deployArmyID = nPredefinedArmyID;
        if (deployArmyID == -1)
            deployArmyID = CreateArmy(playerID, prefix + m_CurrentCampIndex + "_ARMY_DEPLOY");

        if (!string.IsNullOrEmpty(strFactoryUnit))
        {
            // Create a factory object
            ObjectDef factoryObj = new ObjectDef(prefix + m_CurrentCampIndex + "_FACTORY");
            factoryObj.AddItem(strFactoryUnit, 1, 0.0f);
            // Bounds how far from (locX, locZ) PlaceAtLoc may put the factory, so the position is
            // read back below.
            factoryObj.SetMinDistance(minFactoryDistance);
            factoryObj.SetMaxDistance(maxFactoryDistance);

            factoryObj.AddToClass(cSpawnerClass);

            //add constraints (if any)
            if (factoryConstraints != null)
            {
                foreach (Constraint tempConstraint in factoryConstraints)
                {
                    factoryObj.AddConstraint(tempConstraint);
                }
            }

            // Place the object
            factoryObj.PlaceAtLoc(playerID, locX, locZ, 1);

            GetUnitPosition(factoryObj.GetUnitPlacedOfPlayer(playerID), out factoryX, out factoryZ);
            triggerLoc = GetTriggerLocationString(factoryX, factoryZ);

            // Create an army holding the factory
            spawnArmyID = CreateArmy(playerID, prefix + m_CurrentCampIndex + "_ARMY_SPAWN");
            AddUnitsToArmy(playerID, spawnArmyID, factoryObj.mID);
        }
        else
        {
            // Without a factory, locX and locZ are converted from fractions to meters and used
            // directly; spawnArmyID stays -1, so the distance condition below is skipped and the
            // camp spawns at that point.
            factoryX = XFractionToMeters(locX);
            factoryZ = ZFractionToMeters(locZ);

            triggerLoc = GetTriggerLocationString(factoryX, factoryZ);
        }

        // Do grouping
        if (!string.IsNullOrEmpty(strCampGrouping))
        {
            UtilsAH_AddGrouping(playerID, strCampGrouping, factoryX + offsetX, factoryZ + offsetZ, prefix, m_CurrentCampIndex, bRotate);
        }

        // If we have a target, create a move army trigger.
        if (!string.IsNullOrEmpty(strTargetLoc))
        {
            // Create a looping trigger for when we're force moving the army
            if (bForceArmy == true)
            {
                loopTriggerID = CreateTrigger(prefix + m_CurrentCampIndex + "_TRIGGER_LOOP", false, false, true);
                TriggerCondition_Timer(nLoopDelay);
                TriggerEffect_ArmyMove(playerID, deployArmyID, strTargetLoc, "true");
            }
            moveTriggerID = CreateTrigger(prefix + m_CurrentCampIndex + "_TRIGGER_MOVE", false, false);
            // As in the area version, the move effect is passed the loop trigger ID, which is -1
            // when bForceArmy is false.
            TriggerEffect_ArmyMove(playerID, deployArmyID, strTargetLoc, "true", loopTriggerID);
        }

        // Create a spawn trigger
        spawnTriggerID = CreateTrigger(prefix + m_CurrentCampIndex + "_TRIGGER_SPAWN", true, false, true);
        // Short intervals get priority 4: an interval of 5.0 sets it, while 5.5 leaves the
        // default.
        if (nSpawnInterval <= 5.0f)
        {
            SetTriggerPriority(4);
        }
        TriggerCondition_Timer(nSpawnInterval);

        // Add conditions
        if (spawnArmyID > -1)
        {
            TriggerCondition_ArmyDistanceToPoint(playerID, spawnArmyID, triggerLoc, "<", 10.0f);
        }

        if (MaintainCount > 0)
        {
            TriggerCondition_PlayerUnitCount(playerID, strDeployUnit, "<", MaintainCount);
        }

        if (!string.IsNullOrEmpty(strReqQuestVar))
        {
            TriggerCondition_QuestVarCheck(strReqQuestVar, "==", 0);
        }

        TriggerCondition_PlayerPopulation(playerID, "<", m_MaxPopAllowed);
        TriggerCondition_QuestVarCheck("ATTACK_COMPLETE", "==", 0);

        TriggerEffect_ArmyDeploy(playerID, deployArmyID, strDeployUnit, triggerLoc, 1, overrideFlag);

        if (moveTriggerID > -1)
        {
            TriggerEffect_FireEvent(moveTriggerID);
        }

        // If there was a start delay add a trigger for that
        if (nStartDelay > 0.0f)
        {
            SetTriggerActive(false);

            CreateTrigger(prefix + m_CurrentCampIndex + "_TRIGGER_START", true, false);
            TriggerCondition_Timer(nStartDelay);
            TriggerEffect_FireEvent(spawnTriggerID);
        }

        // Increment camp index
        m_CurrentCampIndex++;

        return spawnTriggerID;
    }

    /// <summary>
    /// Order matters: preinit, terrain, scenario load, external object placement, then gaia
    /// tracking init, visuals and post-setup, with the status text moving from 0.01 to 1.0.
    /// </summary>
    public override void Main()
    {
        UtilsGT_PreInit();

        SetStatusText("", 0.01f);

        string strScenario = VariableGet("scenarioFile", "");

        // Check that our scenario is valid
        if (string.IsNullOrEmpty(strScenario))
        {
            SetStatusText("Failed to load. Invalid scenarioFile.", 1.0f);
            return;
        }

        PreInitSetup();

        GetTerrain(m_DefaultTerrain);

        // Load the scenario from our strings and place the objects within
        InitializeFromScenario(strScenario);

        // Setting this flag will speed things up, since we're not going to need to beautify terrain height.
        SetSkipBeautify(true);

        // The same class is given to PlaceExternalObjects and then passed to PostInitSetup
        // together with the resulting object set.
        Class playerClass = new Class("questTargets");
        Constraint classConstraint = new ClassDistanceConstraint("quest target constraint", playerClass, 30);
        ExternalObjectSet extObjects = PlaceExternalObjects(playerClass, 0);

        UtilsGT_Init();

        FinishMapVisuals();

        PostInitSetup(playerClass, extObjects);

        SetStatusText("Done.", 1.0f);
    }

    void PreInitSetup()
    {
    }

    void FinishMapVisuals()
    {
    }

    void PostInitSetup(Class cSpawnerClass, ExternalObjectSet objSet)
    {
       // Runs for the human player (1) with the demo civ index (3).
       UtilsCH_BulkTechUnlock(m_HumanPlayerID, m_DemoCivIndex, 4, 4, false, false, false);

        CustomDemoEndProtip();
    }

    void CustomDemoEndProtip()
    {
        // The first demo-end trigger carries five conditions: players 2 and 4 with no war academy
        // and no town center, and player 7 with no GaumataLieutenant.
        CreateTrigger("__PROTIP_DEMO_END", true, false, false, 4, false, false);

        int enemyPlayerIDAlt = 4;
        int commanderPlayerID = 7;

        TriggerCondition_PlayerUnitCount(m_EnemyPlayerID, "Pe_Bldg_WarAcademy", "<", 1);
        TriggerCondition_PlayerUnitCount(enemyPlayerIDAlt, "Pe_Bldg_WarAcademy", "<", 1);
        TriggerCondition_PlayerUnitCount(m_EnemyPlayerID, "Pe_Bldg_TownCenter", "<", 1);
        TriggerCondition_PlayerUnitCount(enemyPlayerIDAlt, "Pe_Bldg_TownCenter", "<", 1);
        TriggerCondition_PlayerUnitCount(commanderPlayerID, "GaumataLieutenant", "<", 1);

        TriggerEffect_ShowProtip("TIP_C04_DemoEnd");

        // A second trigger shows the same protip when the human player has no unit of
        // LogicalTypeNeededForVictory.
        CreateTrigger("__PROTIP_DEMO_END_V2", true, false, false, 4, false, false);

        TriggerCondition_PlayerUnitCount(m_HumanPlayerID, "LogicalTypeNeededForVictory", "<", 1);

        TriggerEffect_ShowProtip("TIP_C04_DemoEnd");
    }

    // ***** gaia tracking
    int _gtCurrentTrackingIndex = 1001;
    /// <summary>
    /// Gaia tracking settings; the three tables below each hold five values, matched by index.
    /// </summary>
    readonly int _gtLevelsPerTier = 5;
    readonly int _gtMaxPlayerLevel = 40;
    readonly float[] _gtNuggetHp = new float[5] { 150.0f, 180.0f, 225.0f, 450.0f, 700.0f };
    readonly float[] _gtNuggetMeleeDps = new float[5] { 0.18f, 0.18f, 0.27f, 0.55f, 0.70f };
    readonly float[] _gtNuggetRangedDps = new float[5] { 0.15f, 0.15f, 0.27f, 0.55f, 0.70f };
    /// <summary>
    /// Name string held for gaia tracking, next to the starting level of 20 and the cap of 40.
    /// </summary>
    readonly string _gtPlayerTier = "GT_PlayerTier";
    readonly int _gtStartingPlayerLevel = 20;
}
