// The host's part: creates the map script, hands it the map variables given as name=value
// arguments, calls Main() and prints what the script asked of the map generator stand-in.
using System;
using System.Collections.Generic;

RMScript map = new RMScript();
foreach (string arg in args)
{
    string[] pair = arg.Split('=', 2);
    map.VariableSet(pair[0], pair.Length > 1 ? pair[1] : "");
}
map.Main();

Console.WriteLine($"Status: {map.m_StatusText} ({map.m_StatusProgress})");
Console.WriteLine($"Scenario: {map.m_Scenario}");
foreach (KeyValuePair<string, int> questVar in map.m_QuestVars)
{
    Console.WriteLine($"Quest variable {questVar.Key} = {questVar.Value}");
}
foreach (Trigger trigger in map.m_Triggers)
{
    Console.WriteLine($"Trigger {trigger.m_ID} {trigger.m_Name}: active={trigger.m_Active} runImmediately={trigger.m_RunImmediately} loop={trigger.m_Loop} priority={trigger.m_Priority}");
    foreach (string line in trigger.m_Lines)
    {
        Console.WriteLine("    " + line);
    }
}
