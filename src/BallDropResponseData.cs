/*
 * Plain data classes that JsonUtility fills from web service responses; their field names must
 * match the JSON keys exactly.
 */
using UnityEngine;

public class BallDropResponse {

    public int MinorJackpot;
    public int MysteryValueUpperLimit;
    public int MysteryValueLowerLimit;
}

public class GetGarlaRioJackpotResponse
{
    public int is_jackpot_details_set;
    public int garlario_jackpot_value;
}

public class SetGarlaRioJackpotResponse
{
    public int is_jackpot_details_set;
    public string status;
}
