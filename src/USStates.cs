/*
 * Shapes the USStates resource JSON into a list of state names for the registration dropdown.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class State
{
    public string name;
}
[Serializable]
public class USStates
{
    public List<State> States;
}
