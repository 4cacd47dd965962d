using System;

public partial class RMScript
{
    /// <summary>
    /// This returns the terrain of that name from terrainList, adding it first when it is not there.
    /// </summary>
    TerrainData GetTerrain(string strName)
    {
        TerrainData terrain;
        if (!terrainList.TryGetValue(strName, out terrain))
        {
            terrain = new TerrainData(strName);
            terrainList.Add(strName, terrain);
        }
        return terrain;
    }

    /// <summary>
    /// This stores the tier of the starting player level in the quest variable _gtPlayerTier.
    /// </summary>
    void UtilsGT_PreInit()
    {
        QuestVarSet(_gtPlayerTier, Math.Min(_gtStartingPlayerLevel, _gtMaxPlayerLevel) / _gtLevelsPerTier);
    }

    /// <summary>
    /// This makes one trigger per tier, from the starting level's to the maximum level's. Each fires
    /// when _gtPlayerTier holds its tier and sets the nugget stats of that tier's table row, the
    /// last row for tiers past the tables.
    /// </summary>
    void UtilsGT_Init()
    {
        int startTier = Math.Min(_gtStartingPlayerLevel, _gtMaxPlayerLevel) / _gtLevelsPerTier;
        int maxTier = _gtMaxPlayerLevel / _gtLevelsPerTier;
        for (int tier = startTier; tier <= maxTier; tier++)
        {
            int row = Math.Min(tier, _gtNuggetHp.Length - 1);
            CreateTrigger("UtilsGT_TIER_" + _gtCurrentTrackingIndex, true, false);
            _gtCurrentTrackingIndex++;
            TriggerCondition_QuestVarCheck(_gtPlayerTier, "==", tier);
            TriggerEffect_SetNuggetStats(_gtNuggetHp[row], _gtNuggetMeleeDps[row], _gtNuggetRangedDps[row]);
        }
    }

    /// <summary>
    /// This makes one trigger that sets the status of civIndex's techs for playerID. Age 1 is the
    /// start tech; age n (2 to 4) is column n - 2 of the age table, or of the champion table with
    /// bChampion, plus that column's dummy tech with bDummy where it is not -1. Ages up to
    /// nActiveAge become active, and those above it up to nObtainableAge obtainable.
    /// </summary>
    void UtilsCH_BulkTechUnlock(int playerID, int civIndex, int nActiveAge, int nObtainableAge, bool bChampion, bool bDummy, bool bRunImmediately)
    {
        CreateTrigger("UtilsCH_BULK_" + m_CurrentCHTriggerIndex, true, bRunImmediately);
        m_CurrentCHTriggerIndex++;

        int[,] ageTable = bChampion ? m_TechData_ChampionAge : m_TechData_Age;
        for (int age = 1; age <= Math.Max(nActiveAge, nObtainableAge); age++)
        {
            int status = age <= nActiveAge ? m_TechStatusActive : m_TechStatusObtainable;
            if (age == 1)
            {
                TriggerEffect_SetTechStatus(playerID, m_TechData_Start[civIndex], status);
                continue;
            }

            TriggerEffect_SetTechStatus(playerID, ageTable[civIndex, age - 2], status);
            if (bDummy && m_TechData_DummyAge[civIndex, age - 2] != -1)
            {
                TriggerEffect_SetTechStatus(playerID, m_TechData_DummyAge[civIndex, age - 2], status);
            }
        }
    }

    /// <summary>
    /// This places strGrouping for playerID at (x, z) in meters, as a grouping named prefix + index
    /// + "_GROUPING" in playerGroupingClass, turned to a random angle when bRotate is set.
    /// </summary>
    void UtilsAH_AddGrouping(int playerID, string strGrouping, float x, float z, string prefix, int index, bool bRotate)
    {
        Grouping grouping = new Grouping(prefix + index + "_GROUPING", strGrouping);
        grouping.AddToClass(playerGroupingClass);
        if (bRotate)
        {
            grouping.SetRotation(RandomFloat(0.0f, 360.0f));
        }
        grouping.PlaceAtPoint(playerID, x, z);
    }
}
