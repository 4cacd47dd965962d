// A plain stand-in for the game's map generator and its scripting API, not the engine itself. It
// builds no map: it records what the script asks for (status, map variables, scenario, quest
// variables, armies, placed units and triggers) so that the example and the tests can read it back.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

/// <summary>
/// A trigger as the script made it; each condition and effect is one line, in call order.
/// </summary>
public class Trigger
{
    public int m_ID;
    public string m_Name;
    public bool m_Active;
    public bool m_RunImmediately;
    public bool m_Loop;
    public int m_Priority;
    public List<string> m_Lines = new List<string>();
}

public class Army
{
    public int m_ID;
    public int m_PlayerID;
    public string m_Name;
    public List<int> m_ObjectIDs = new List<int>();
}

/// <summary>
/// A unit or grouping placed for a player, by its type, at a position in metres.
/// </summary>
public class PlacedUnit
{
    public int m_ID;
    public int m_PlayerID;
    public string m_Type;
    public float m_X;
    public float m_Z;
}

public abstract class RandomMap
{
    /// <summary>
    /// The side of the square map in metres; a map fraction times it is metres.
    /// </summary>
    public const float MapSize = 512.0f;

    /// <summary>
    /// The map being generated on this thread, for the objects the script places.
    /// </summary>
    [ThreadStatic]
    internal static RandomMap s_Current;

    public string m_StatusText;
    public float m_StatusProgress;
    public string m_Scenario;
    public bool m_SkipBeautify;
    public Dictionary<string, string> m_Variables = new Dictionary<string, string>();
    public Dictionary<string, int> m_QuestVars = new Dictionary<string, int>();
    public List<ExternalObjectSet> m_ExternalObjects = new List<ExternalObjectSet>();
    public List<Army> m_Armies = new List<Army>();
    public List<PlacedUnit> m_Units = new List<PlacedUnit>();
    public List<Trigger> m_Triggers = new List<Trigger>();
    internal int m_ObjectDefCount;
    Random m_Random = new Random(1);

    protected RandomMap()
    {
        s_Current = this;
    }

    public abstract void Main();

    /// <summary>
    /// The host's part: sets a map variable before Main() runs.
    /// </summary>
    public void VariableSet(string strName, string strValue)
    {
        m_Variables[strName] = strValue;
    }

    public string VariableGet(string strName, string strDefault)
    {
        return m_Variables.TryGetValue(strName, out string value) ? value : strDefault;
    }

    public void SetStatusText(string strText, float nProgress)
    {
        m_StatusText = strText;
        m_StatusProgress = nProgress;
    }

    public void InitializeFromScenario(string strScenario)
    {
        m_Scenario = strScenario;
    }

    public void SetSkipBeautify(bool bSkip)
    {
        m_SkipBeautify = bSkip;
    }

    public ExternalObjectSet PlaceExternalObjects(Class cClass, int playerID)
    {
        ExternalObjectSet objSet = new ExternalObjectSet { m_Class = cClass, m_PlayerID = playerID };
        m_ExternalObjects.Add(objSet);
        return objSet;
    }

    public void QuestVarSet(string strName, int nValue)
    {
        m_QuestVars[strName] = nValue;
    }

    public float RandomFloat(float nMin, float nMax)
    {
        return nMin + (float)m_Random.NextDouble() * (nMax - nMin);
    }

    public int CreateArmy(int playerID, string strName)
    {
        m_Armies.Add(new Army { m_ID = m_Armies.Count, m_PlayerID = playerID, m_Name = strName });
        return m_Armies.Count - 1;
    }

    public void AddUnitsToArmy(int playerID, int armyID, int objectDefID)
    {
        m_Armies[armyID].m_ObjectIDs.Add(objectDefID);
    }

    internal int PlaceUnit(int playerID, string strType, float x, float z)
    {
        m_Units.Add(new PlacedUnit { m_ID = m_Units.Count, m_PlayerID = playerID, m_Type = strType, m_X = x, m_Z = z });
        return m_Units.Count - 1;
    }

    public void GetUnitPosition(int unitID, out float x, out float z)
    {
        x = m_Units[unitID].m_X;
        z = m_Units[unitID].m_Z;
    }

    public string GetTriggerLocationString(float x, float z)
    {
        return string.Format(CultureInfo.InvariantCulture, "{0},{1}", x, z);
    }

    public float XFractionToMeters(float nFraction)
    {
        return nFraction * MapSize;
    }

    public float ZFractionToMeters(float nFraction)
    {
        return nFraction * MapSize;
    }

    /// <summary>
    /// Makes a trigger the current one and returns its ID. The last two flags are not recorded.
    /// </summary>
    public int CreateTrigger(string strName, bool bActive, bool bRunImmediately, bool bLoop = false, int nPriority = 0, bool bFlag1 = false, bool bFlag2 = false)
    {
        m_Triggers.Add(new Trigger { m_ID = m_Triggers.Count, m_Name = strName, m_Active = bActive, m_RunImmediately = bRunImmediately, m_Loop = bLoop, m_Priority = nPriority });
        return m_Triggers.Count - 1;
    }

    public void SetTriggerActive(bool bActive)
    {
        m_Triggers.Last().m_Active = bActive;
    }

    public void SetTriggerPriority(int nPriority)
    {
        m_Triggers.Last().m_Priority = nPriority;
    }

    /// <summary>
    /// Adds a condition or effect to the current trigger as one line: the call and its arguments.
    /// </summary>
    void Record(string strCall, params object[] args)
    {
        m_Triggers.Last().m_Lines.Add(strCall + "(" + string.Join(", ", args.Select(arg => Convert.ToString(arg, CultureInfo.InvariantCulture))) + ")");
    }

    public void TriggerCondition_Timer(float nSeconds)
    {
        Record(nameof(TriggerCondition_Timer), nSeconds);
    }

    public void TriggerCondition_ArmyDistanceToPoint(int playerID, int armyID, string strLoc, string strOp, float nDistance)
    {
        Record(nameof(TriggerCondition_ArmyDistanceToPoint), playerID, armyID, strLoc, strOp, nDistance);
    }

    public void TriggerCondition_PlayerUnitCount(int playerID, string strUnit, string strOp, int nCount)
    {
        Record(nameof(TriggerCondition_PlayerUnitCount), playerID, strUnit, strOp, nCount);
    }

    public void TriggerCondition_QuestVarCheck(string strName, string strOp, int nValue)
    {
        Record(nameof(TriggerCondition_QuestVarCheck), strName, strOp, nValue);
    }

    public void TriggerCondition_PlayerPopulation(int playerID, string strOp, int nCount)
    {
        Record(nameof(TriggerCondition_PlayerPopulation), playerID, strOp, nCount);
    }

    public void TriggerEffect_ArmyMove(int playerID, int armyID, string strLoc, string strFlag)
    {
        Record(nameof(TriggerEffect_ArmyMove), playerID, armyID, strLoc, strFlag);
    }

    public void TriggerEffect_ArmyMove(int playerID, int armyID, string strLoc, string strFlag, int loopTriggerID)
    {
        Record(nameof(TriggerEffect_ArmyMove), playerID, armyID, strLoc, strFlag, loopTriggerID);
    }

    public void TriggerEffect_ArmyDeploy(int playerID, int armyID, string strUnit, string strLoc, int nCount, string strFlag)
    {
        Record(nameof(TriggerEffect_ArmyDeploy), playerID, armyID, strUnit, strLoc, nCount, strFlag);
    }

    public void TriggerEffect_FireEvent(int triggerID)
    {
        Record(nameof(TriggerEffect_FireEvent), triggerID);
    }

    public void TriggerEffect_ShowProtip(string strTip)
    {
        Record(nameof(TriggerEffect_ShowProtip), strTip);
    }

    public void TriggerEffect_SetTechStatus(int playerID, int techID, int nStatus)
    {
        Record(nameof(TriggerEffect_SetTechStatus), playerID, techID, nStatus);
    }

    public void TriggerEffect_SetNuggetStats(float nHp, float nMeleeDps, float nRangedDps)
    {
        Record(nameof(TriggerEffect_SetNuggetStats), nHp, nMeleeDps, nRangedDps);
    }
}

/// <summary>
/// Units to place. Placement puts them at the area's location or at the given fractions and
/// ignores constraints, classes and distances.
/// </summary>
public class ObjectDef
{
    public int mID;
    List<KeyValuePair<string, int>> m_Items = new List<KeyValuePair<string, int>>();
    Dictionary<int, int> m_LastUnitOfPlayer = new Dictionary<int, int>();

    public ObjectDef(string strName)
    {
        mID = RandomMap.s_Current.m_ObjectDefCount++;
    }

    public void AddItem(string strUnit, int nCount, float nClusterDistance)
    {
        m_Items.Add(new KeyValuePair<string, int>(strUnit, nCount));
    }

    public void AddToClass(Class cClass)
    {
    }

    public void AddConstraint(Constraint constraint)
    {
    }

    public void SetMinDistance(float nDistance)
    {
    }

    public void SetMaxDistance(float nDistance)
    {
    }

    public void PlaceInArea(int playerID, Area area, int nCount)
    {
        PlaceAtLoc(playerID, area.m_XFraction, area.m_ZFraction, nCount);
    }

    public void PlaceAtLoc(int playerID, float xFraction, float zFraction, int nCount)
    {
        RandomMap map = RandomMap.s_Current;
        for (int i = 0; i < nCount; i++)
        {
            foreach (KeyValuePair<string, int> item in m_Items)
            {
                for (int j = 0; j < item.Value; j++)
                {
                    m_LastUnitOfPlayer[playerID] = map.PlaceUnit(playerID, item.Key, map.XFractionToMeters(xFraction), map.ZFractionToMeters(zFraction));
                }
            }
        }
    }

    public int GetUnitPlacedOfPlayer(int playerID)
    {
        return m_LastUnitOfPlayer[playerID];
    }
}

/// <summary>
/// A grouping of the given type; it is placed as one unit of that type and its rotation is not
/// recorded.
/// </summary>
public class Grouping
{
    string m_Grouping;

    public Grouping(string strName, string strGrouping)
    {
        m_Grouping = strGrouping;
    }

    public void AddToClass(Class cClass)
    {
    }

    public void SetRotation(float nDegrees)
    {
    }

    public void PlaceAtPoint(int playerID, float x, float z)
    {
        RandomMap.s_Current.PlaceUnit(playerID, m_Grouping, x, z);
    }
}

public class Class
{
    public string m_Name;

    public Class(string strName)
    {
        m_Name = strName;
    }
}

public class Area
{
    public float m_XFraction;
    public float m_ZFraction;

    public Area(string strName, float xFraction, float zFraction)
    {
        m_XFraction = xFraction;
        m_ZFraction = zFraction;
    }
}

public class Constraint
{
}

public class EdgeDistanceConstraint : Constraint
{
    public EdgeDistanceConstraint(string strName, Area area, float nDistance)
    {
    }
}

public class ClassDistanceConstraint : Constraint
{
    public ClassDistanceConstraint(string strName, Class cClass, float nDistance)
    {
    }
}

public class ExternalObjectSet
{
    public Class m_Class;
    public int m_PlayerID;
}

public class TerrainData
{
    public TerrainData(string strName)
    {
    }
}

public enum TerrainPickerRegionType
{
}

public class AnimalCollective
{
}
