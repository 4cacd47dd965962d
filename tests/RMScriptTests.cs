using System.Linq;
using System.Reflection;
using Xunit;

public class RMScriptTests
{
    /// <summary>
    /// Runs the script as the host does: map variables first, then Main().
    /// </summary>
    static RMScript Generate(string strScenario)
    {
        RMScript map = new RMScript();
        // A null scenario leaves scenarioFile unset rather than set to empty, which the
        // no-scenario test relies on.
        if (strScenario != null)
        {
            map.VariableSet("scenarioFile", strScenario);
        }
        map.Main();
        return map;
    }

    static object Call(RMScript map, string strMethod, params object[] args)
    {
        // The result comes back boxed, so callers compare it with Assert.Equal against an int such
        // as 2 or -1.
        return typeof(RMScript).GetMethod(strMethod, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(map, args);
    }

    static object Field(RMScript map, string strField, object value = null)
    {
        FieldInfo field = typeof(RMScript).GetField(strField, BindingFlags.Instance | BindingFlags.NonPublic);
        // Null means read only, so this helper cannot store null into a field.
        if (value != null)
        {
            field.SetValue(map, value);
        }
        return field.GetValue(map);
    }

    static Trigger Find(RMScript map, string strName)
    {
        // Single throws on no match or on two triggers with the same name, so either case fails
        // the test.
        return map.m_Triggers.Single(trigger => trigger.m_Name == strName);
    }

    [Fact]
    public void DemoMapLoadsScenarioAndPlacesQuestTargets()
    {
        RMScript map = Generate("demo");

        Assert.Equal("Done.", map.m_StatusText);
        Assert.Equal(1.0f, map.m_StatusProgress);
        Assert.Equal("demo", map.m_Scenario);
        Assert.True(map.m_SkipBeautify);
        ExternalObjectSet objSet = Assert.Single(map.m_ExternalObjects);
        Assert.Equal("questTargets", objSet.m_Class.m_Name);
        Assert.Equal(0, objSet.m_PlayerID);
    }

    [Fact]
    public void MapWithoutScenarioFileFailsBeforeAnythingIsMade()
    {
        RMScript map = Generate(null);

        Assert.Equal("Failed to load. Invalid scenarioFile.", map.m_StatusText);
        Assert.Equal(1.0f, map.m_StatusProgress);
        Assert.Null(map.m_Scenario);
        Assert.Empty(map.m_ExternalObjects);
        Assert.Empty(map.m_Units);
        Assert.Empty(map.m_Triggers);
    }

    [Fact]
    public void GaiaTrackingMakesOneTriggerPerTierClampedToTheLastRow()
    {
        RMScript map = Generate("demo");

        // With a start tier of 4 and five tier triggers, the demo's tiers run 4 to 8, named 1001
        // to 1005 by the 997 + tier offset below.
        Assert.Equal(4, map.m_QuestVars["GT_PlayerTier"]);
        Assert.Equal(5, map.m_Triggers.Count(trigger => trigger.m_Name.StartsWith("UtilsGT_TIER_")));
        for (int tier = 4; tier <= 8; tier++)
        {
            Trigger trigger = Find(map, "UtilsGT_TIER_" + (997 + tier));
            Assert.True(trigger.m_Active);
            // UtilsGT_Init clamps the row with Math.Min(tier, Length - 1), so these tiers all
            // expect the same nugget stats.
            Assert.Equal(new[] { "TriggerCondition_QuestVarCheck(GT_PlayerTier, ==, " + tier + ")", "TriggerEffect_SetNuggetStats(700, 0.7, 0.7)" }, trigger.m_Lines);
        }
    }

    [Fact]
    public void DemoUnlocksTheDemoCivTechsForTheHumanPlayer()
    {
        Trigger trigger = Find(Generate("demo"), "UtilsCH_BULK_1001");

        Assert.True(trigger.m_Active);
        Assert.False(trigger.m_RunImmediately);
        // The first line is the civ's start tech; the other three are the age 2 to 4 columns.
        // Status 2 on all four marks each of them active.
        Assert.Equal(new[] { "TriggerEffect_SetTechStatus(1, 833, 2)", "TriggerEffect_SetTechStatus(1, 830, 2)", "TriggerEffect_SetTechStatus(1, 831, 2)", "TriggerEffect_SetTechStatus(1, 832, 2)" }, trigger.m_Lines);
    }

    [Fact]
    public void BulkTechUnlockTakesChampionAndDummyTechsAndLeavesLaterAgesObtainable()
    {
        RMScript map = new RMScript();

        // Player 2, civ 5, active up to age 2, obtainable up to age 4, champion and dummy tables,
        // run immediately. Trace: age 1 gives start tech 1420; age 2 gives champion tech 1483 plus
        // dummy 1484, both status 2; ages 3 and 4 give 1501 and 1505 with status 1 and no dummy
        // line, so those dummy columns hold -1.
        Call(map, "UtilsCH_BulkTechUnlock", 2, 5, 2, 4, true, true, true);

        Assert.True(map.m_Triggers[0].m_RunImmediately);
        Assert.Equal(new[] { "TriggerEffect_SetTechStatus(2, 1420, 2)", "TriggerEffect_SetTechStatus(2, 1483, 2)", "TriggerEffect_SetTechStatus(2, 1484, 2)", "TriggerEffect_SetTechStatus(2, 1501, 1)", "TriggerEffect_SetTechStatus(2, 1505, 1)" }, Find(map, "UtilsCH_BULK_1001").m_Lines);
    }

    [Fact]
    public void DemoEndTipsWatchTheEnemyBasesAndTheHumanPlayersDefeat()
    {
        RMScript map = Generate("demo");

        Trigger first = Find(map, "__PROTIP_DEMO_END");
        Trigger second = Find(map, "__PROTIP_DEMO_END_V2");
        Assert.True(first.m_Active && second.m_Active);
        Assert.Equal(4, first.m_Priority);
        Assert.Equal(4, second.m_Priority);
        // The first tip's conditions cover players 2, 4 and 7 losing key buildings or a unit type;
        // the second covers only player 1's victory-type unit count.
        Assert.Equal(new[] { "TriggerCondition_PlayerUnitCount(2, Pe_Bldg_WarAcademy, <, 1)", "TriggerCondition_PlayerUnitCount(4, Pe_Bldg_WarAcademy, <, 1)", "TriggerCondition_PlayerUnitCount(2, Pe_Bldg_TownCenter, <, 1)", "TriggerCondition_PlayerUnitCount(4, Pe_Bldg_TownCenter, <, 1)", "TriggerCondition_PlayerUnitCount(7, GaumataLieutenant, <, 1)", "TriggerEffect_ShowProtip(TIP_C04_DemoEnd)" }, first.m_Lines);
        Assert.Equal(new[] { "TriggerCondition_PlayerUnitCount(1, LogicalTypeNeededForVictory, <, 1)", "TriggerEffect_ShowProtip(TIP_C04_DemoEnd)" }, second.m_Lines);
    }

    [Fact]
    public void CampInAreaPlacesItsFactoryAndChainsItsTriggers()
    {
        RMScript map = new RMScript();
        // Main() is not run here, so the population cap is set directly; 150 then appears in the
        // population condition.
        Field(map, "m_MaxPopAllowed", 150);

        object spawnID = Call(map, "Core_MakeCampInArea", 2, "Fort", "Soldier", 30.0f, 10.0f, "target", true, new Class("camps"), new Area("camp area", 0.25f, 0.75f), 5.0f, 20.0f, "CampGrouping", 4.0f, -4.0f, true, "QV", 6, -1);

        Assert.Equal(2, spawnID);
        Assert.Equal(1002, Field(map, "m_CurrentCampIndex"));
        Assert.Equal(new[] { "UtilsCA_CAMPA_1001_ARMY_DEPLOY", "UtilsCA_CAMPA_1001_ARMY_SPAWN" }, map.m_Armies.Select(army => army.m_Name));
        Assert.Single(map.m_Armies[1].m_ObjectIDs);
        // Area fractions times MapSize 512 give 0.25 → 128 and 0.75 → 384; the grouping is
        // expected at that point moved by the 4 and -4 offsets, giving 132 and 380.
        Assert.Equal(new[] { "Fort 128 384", "CampGrouping 132 380" }, map.m_Units.Select(unit => unit.m_Type + " " + unit.m_X + " " + unit.m_Z));
        // The returned ID 2 is the spawn trigger, the third created; the start trigger fires event
        // 2 and the spawn trigger fires event 1, the move trigger, whose move carries loop trigger
        // ID 0.
        Assert.Equal(new[] { "UtilsCA_CAMPA_1001_TRIGGER_LOOP False True", "UtilsCA_CAMPA_1001_TRIGGER_MOVE False False", "UtilsCA_CAMPA_1001_TRIGGER_SPAWN False True", "UtilsCA_CAMPA_1001_TRIGGER_START True False" }, map.m_Triggers.Select(trigger => trigger.m_Name + " " + trigger.m_Active + " " + trigger.m_Loop));
        Assert.Equal(new[] { "TriggerCondition_Timer(19)", "TriggerEffect_ArmyMove(2, 0, target, true)" }, map.m_Triggers[0].m_Lines);
        Assert.Equal(new[] { "TriggerEffect_ArmyMove(2, 0, target, true, 0)" }, map.m_Triggers[1].m_Lines);
        Assert.Equal(new[] { "TriggerCondition_Timer(10)", "TriggerCondition_ArmyDistanceToPoint(2, 1, 128,384, <, 10)", "TriggerCondition_PlayerUnitCount(2, Soldier, <, 6)", "TriggerCondition_QuestVarCheck(QV, ==, 0)", "TriggerCondition_PlayerPopulation(2, <, 150)", "TriggerCondition_QuestVarCheck(ATTACK_COMPLETE, ==, 0)", "TriggerEffect_ArmyDeploy(2, 0, Soldier, 128,384, 1, true)", "TriggerEffect_FireEvent(1)" }, map.m_Triggers[2].m_Lines);
        Assert.Equal(new[] { "TriggerCondition_Timer(30)", "TriggerEffect_FireEvent(2)" }, map.m_Triggers[3].m_Lines);
    }

    [Fact]
    public void CampInAreaWithoutAreaOrFactoryMakesNothing()
    {
        RMScript map = new RMScript();

        // A null area and an empty factory name each return -1 and record nothing, and the camp
        // index stays at 1001.
        Assert.Equal(-1, Call(map, "Core_MakeCampInArea", 2, "Fort", "Soldier", 0.0f, 10.0f, "", false, new Class("camps"), null, 0.0f, 0.0f, "", 0.0f, 0.0f, false, "", 0, -1));
        Assert.Equal(-1, Call(map, "Core_MakeCampInArea", 2, "", "Soldier", 0.0f, 10.0f, "", false, new Class("camps"), new Area("camp area", 0.5f, 0.5f), 0.0f, 0.0f, "", 0.0f, 0.0f, false, "", 0, -1));
        Assert.Empty(map.m_Armies);
        Assert.Empty(map.m_Units);
        Assert.Empty(map.m_Triggers);
        Assert.Equal(1001, Field(map, "m_CurrentCampIndex"));
    }

    [Fact]
    public void CampAtLocationWithoutFactorySpawnsAtTheFractionsInMeters()
    {
        RMScript map = new RMScript();
        Field(map, "m_MaxPopAllowed", 150);

        // With no factory, one deploy army and one spawn trigger are made; the fractions 0.5 and
        // 0.25 give the deploy point 256,128 in metres.
        object spawnID = Call(map, "Core_MakeCampAtLoc", 1, "", "Archer", 0.0f, 5.0f, "", false, new Class("camps"), 0.5f, 0.25f, "", 0.0f, 0.0f, false, "", 0, null, 0.0f, 0.0f, 19.0f, -1);

        Assert.Equal(0, spawnID);
        Assert.Equal("UtilsCA_CAMPL_1001_ARMY_DEPLOY", Assert.Single(map.m_Armies).m_Name);
        Assert.Empty(map.m_Units);
        Trigger spawn = Assert.Single(map.m_Triggers);
        Assert.Equal(4, spawn.m_Priority);
        Assert.Equal(new[] { "TriggerCondition_Timer(5)", "TriggerCondition_PlayerPopulation(1, <, 150)", "TriggerCondition_QuestVarCheck(ATTACK_COMPLETE, ==, 0)", "TriggerEffect_ArmyDeploy(1, 0, Archer, 256,128, 1, true)" }, spawn.m_Lines);
    }
}
