/*
 * Serializable list of country names, each wrapped in a Country record.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class Country
{
    public string name;
}

[Serializable]
public class Countries
{
    public List<Country> countries;

}
