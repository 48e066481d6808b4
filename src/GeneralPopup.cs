using UnityEngine;
using UnityEngine.UI;

//The script contains enums and structs for Genaral Popup notifier
/// <summary>
/// This struct is for preparing the Message.
/// </summary>
public struct GeneralPopUpData
{
    /// <summary>
    /// The message.
    /// </summary>
    public string message;
    /// <summary>
    /// These Options will help for intializing the condition situations for closing or popUp
    /// If we want to ext end ot home we do with first option
    /// </summary>
    public GeneralPopUpOptions firstOption;
    /// <summary>
    /// Unset options read as yes because yes is zero, so none has to be assigned explicitly.
    /// </summary>
    public GeneralPopUpOptions secondOption;
}

//This enum will help to set the uipanel intialization
public enum GeneralPopUpOptions
{
    /// <summary>
    /// The default for a field of this type is yes, not none.
    /// </summary>
    yes, //Determines yes option popUp
    no, //Determines no option popUp
    ok,  //Determines okay option popUp
    cancel, //Determines cancel option popUp
    tryagain,  //Determines tryAgain option popUp
    home, //Determines home option popUp
    none //None of the option
}
