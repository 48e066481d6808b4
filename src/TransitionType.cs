using UnityEngine;


//The script indicates the showing of transition i.e fade out or fade in

public enum TransitionType
{
	
    //Only fade in or fade will be there while using this enum
    Fade,

    //Addtionally it will be with mask transition of interconnectivity
    Mask,

    //The panel will be load in addition to the selection panel
    LoadPopUp,

    //The panel will be unloaded which is kept in addition. Refer  Load popup for detials
    UnloadPopUp
}
