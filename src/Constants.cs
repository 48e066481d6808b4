using UnityEngine;

public static class Constants
{
    public static readonly Color ColorDarkBlue = new Color(0.09f, 0.2f, 0.47f);

    public static readonly string[] MonthsArray =
    {
        "January", "February", "March", "April", "May", "June",
        "July", "August", "September", "October", "November", "December"
    };
}
