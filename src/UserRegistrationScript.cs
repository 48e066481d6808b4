using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

///<summary>
///Script for Registration Pop Up
///</summary>
public class UserRegistrationScript : PopUpScript
{
    [SerializeField]
    private InputField m_firstNameInputField;                   //Holds player first name

    [SerializeField]
    private InputField m_lastNameInputField;                    //Holds player last name 

    [SerializeField]
    private InputField m_contactInputFieldCode;                 //Holds player contact number

    [SerializeField]
    private InputField m_contactInputFieldNumber;               //Holds player contact number

    [SerializeField]
    private InputField m_statesInputField;

    [SerializeField]
    private InputField m_addressLine1;

    [SerializeField]
    private InputField m_addressLine2;

    [SerializeField]
    private InputField m_city;

    [SerializeField]
    private InputField m_zipcode;

    [SerializeField]
    private Dropdown m_months;                                  //Holds the drop down data for months

    [SerializeField]
    private Dropdown m_dates;                                   //Holds the drop down data for dates

    [SerializeField]
    private Dropdown m_countryDropdown;

    [SerializeField]
    private Dropdown m_USStatesDropdown;

    [SerializeField]
    private Text m_birthMonthValue;                             //UI for selcted month when user has registered before

    [SerializeField]
    private Text m_birthDateValue;                              //UI for selected date when user has registered before

    [SerializeField]
    private Button m_registerButton;                            //Button to register new  user to the system

    [SerializeField]
    private GameObject m_exitButton;

    private string m_userRegistrationWebServicesURL;
    private UserRegistrationResponse m_userRegistrationResponse;

    private string m_selectedMonth;                             //Value for the selected month
    private string m_selectedDate;                              //Value for the selected date
    private string[] m_addressLines;

    private List<InputField> m_compulsaryInputFields;
    private List<Dropdown> m_compulsaryDropdowns;
    private List<Country> m_countryList;                        //Countries
    private List<State> m_USStatesList;                         //States

    /// <summary>
    /// Assigning objects and data
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        //Assigning game manager
        m_gameManager = FindObjectOfType<GameManager>();

        m_userRegistrationWebServicesURL = "https://games.example/admin/api/register_user";
    }

    /// <summary>
    /// Calls the method to get month/date values and checking if  registration button ahs to be enabled
    /// </summary>
    void Start()
    {
        //Opened
        m_gameManager.SendAnalyticsData(AnalyticsEventType.RegistrationOpened);

        //Assign month and date data
        MonthAndDateData();

        //Countries and States
        m_countryList = new List<Country>();
        
        //Get the all the compulsory fileds so when any one of them is not filled we wont activate the registration button
        m_compulsaryInputFields = new List<InputField>();
        m_compulsaryDropdowns = new List<Dropdown>();
        // Required fields are found by tag across every loaded scene, not only this pop-up, and
        // only active objects are returned.
        GameObject[] taggedObjects = GameObject.FindGameObjectsWithTag("CompulsaryInputFields");
        foreach (GameObject compulsaryInputField in taggedObjects)

            m_compulsaryInputFields.Add(compulsaryInputField.GetComponent<InputField>());

        taggedObjects = GameObject.FindGameObjectsWithTag("CompulsaryDropdowns");
        foreach (GameObject compulsaryDropdowns in taggedObjects)

            m_compulsaryDropdowns.Add(compulsaryDropdowns.GetComponent<Dropdown>());

        //Setting close button accoridng to which popup type this popup was loaded  from
        m_popUpType = GameData.RegistrationPopUpType;
        // When the pop-up is not closeable, hiding exit leaves registration as the only way out.
        if (m_popUpType == PopupExistenceType.NotCloseable)
        {
            m_exitButton.SetActive(false);
        }

        //Country Data
        CountryData();

        #region Assign Values

        //Setting values, format all InputFields when user registration was done earlier
        m_firstNameInputField.text = m_gameManager.GetIndividualPlayerData(PlayerDataType.FirstName);
        m_lastNameInputField.text = m_gameManager.GetIndividualPlayerData(PlayerDataType.LastName);
        m_addressLine1.text = m_gameManager.GetIndividualPlayerData(PlayerDataType.AddressLine1);
        m_addressLine2.text = m_gameManager.GetIndividualPlayerData(PlayerDataType.AddressLine2);
        m_contactInputFieldCode.text = m_gameManager.GetIndividualPlayerData(PlayerDataType.AreaCode);
        m_contactInputFieldNumber.text = m_gameManager.GetIndividualPlayerData(PlayerDataType.ContactNumber);
        m_city.text = m_gameManager.GetIndividualPlayerData(PlayerDataType.City);
        m_zipcode.text = m_gameManager.GetIndividualPlayerData(PlayerDataType.Zipcode);

        #endregion

        //Check if registration button needs to be activated
        CheckForChangeInRegistrationButtonState();
    }

    /// <summary>
    /// Handle coutnry data display
    /// </summary>
    private void CountryData()
    {
        //Asssign country for the dropdown
        AssignCountries();

        //Set country if registration happened befor
        string currentCountry = m_gameManager.GetIndividualPlayerData(PlayerDataType.Country);
        // The country is set before the state check, so the state control shown matches the stored
        // country.
        SetCountryUI(currentCountry);
        CheckForUSStates(currentCountry);
    }

    /// <summary>
    /// Chagne in the country selected, check if US selected or not
    /// </summary>
    public void ChangeInCountryValue(int countryIndex)
    {
        //Check for the US state needs
        CheckForUSStates(m_countryList[countryIndex].name);
    }

    /// <summary>
    /// Check and display US States if needed
    /// </summary>
    private void CheckForUSStates(string countryName)
    {
        string currentState = m_gameManager.GetIndividualPlayerData(PlayerDataType.State);
        if (!string.IsNullOrEmpty(countryName))
        {
            // Exact match on the name as it appears in the countries resource; any other name uses
            // free-text state entry.
            if (countryName == "United States")
            {
                m_statesInputField.gameObject.SetActive(false);
                m_USStatesDropdown.gameObject.SetActive(true);
                AssignStates();
            }
            else
            {
                m_statesInputField.gameObject.SetActive(true);
                m_USStatesDropdown.gameObject.SetActive(false);

                // A stored state is kept only when it is non-empty, so typed text is not
                // overwritten by a blank value.
                if(!string.IsNullOrEmpty(currentState))
                {
                    m_statesInputField.text = currentState;
                }
            }
        }
    }

    /// <summary>
    /// Set the country UI
    /// </summary>
    private void SetCountryUI(string country)
    {
        // Index 230 is the default when the stored country is empty or not in the list.
        m_countryDropdown.value = 230;
        int countryIndex = m_countryList.FindIndex(x => x.name == country);
        if(countryIndex != -1)
        {
            m_countryDropdown.value = countryIndex;
        }
    }
    
    /// <summary>
    /// Assiging states to dropdown
    /// </summary>
    private void AssignStates()
    {
        TextAsset statesFile = (TextAsset)Resources.Load("USStates", typeof(TextAsset));

        USStates usstates = JsonUtility.FromJson<USStates>(statesFile.text);
        m_USStatesList = usstates.States;

        m_USStatesDropdown.ClearOptions();
        foreach(State state in m_USStatesList)
        {
            Dropdown.OptionData statesData = new Dropdown.OptionData();
            statesData.text = state.name;
            m_USStatesDropdown.options.Add(statesData);
        }

        // The stored state is shown; without one, index 1, the second state in the file.
        int stateIndex = m_USStatesList.FindIndex(x => x.name == m_gameManager.GetIndividualPlayerData(PlayerDataType.State));
        m_USStatesDropdown.value = stateIndex != -1 ? stateIndex : 1;
    }

    /// <summary>
    /// Setting Month and Date Data before displaying
    /// </summary>
    private void MonthAndDateData()
    {
        // Convert.ToBoolean throws on any string other than a true or false form, so the stored
        // status must be one of those.
        if (!Convert.ToBoolean(m_gameManager.GetIndividualPlayerData(PlayerDataType.RegistrationStatus)))
        {
            AssignMonths();
        }
        else
        {
            //Get month and date from webservice back
            m_selectedMonth = m_gameManager.GetIndividualPlayerData(PlayerDataType.BirthMonth);
            m_selectedDate = m_gameManager.GetIndividualPlayerData(PlayerDataType.BirthDate);

            // Registered players cannot change their birthday; the dropdowns are hidden and
            // read-only text is shown instead.
            m_months.gameObject.SetActive(false);
            m_dates.gameObject.SetActive(false);
            m_birthMonthValue.text = m_selectedMonth;
            m_birthDateValue.text = m_selectedDate;
        }
    }

    /// <summary>
    /// Assining Months
    /// </summary>
    private void AssignMonths()
    {
        //Set the interatbility for dates
        m_dates.interactable = false;

        //Assign the months
        foreach (string month in Constants.MonthsArray)
        {
            Dropdown.OptionData monthData = new Dropdown.OptionData();
            monthData.text = month;
            m_months.options.Add(monthData);
        }

        m_months.value = 0;
        AssignDates();
    }

    /// <summary>
    /// Assiging Dates
    /// </summary>
    public void AssignDates()
    {
        //Clearing previous dates
        m_dates.ClearOptions();

        // Thirty days is the fallback for April, June, September and November.
        int endDate = 30;

        //Selecting month and number of dates
        m_selectedMonth = Constants.MonthsArray[m_months.value];
        // The match is on the exact strings in Constants.MonthsArray; any other spelling falls
        // back to 30 days.
        switch (m_selectedMonth)
        {
            case "January":
            case "March":
            case "May":
            case "July":
            case "August":
            case "October":
            case "December":
                endDate = 31;
                break;
                
            case "February":
                // February always offers 29 days, since there is no year against which to check
                // leap years.
                endDate = 29;
                break;
        }

        //Assigning the dates
        for (int i = 1; i <= endDate; i++)
        {
            Dropdown.OptionData datesData = new Dropdown.OptionData();
            datesData.text = i.ToString();
            m_dates.options.Add(datesData);
        }

        m_dates.value = 0;
        SelectDate();

        //Enabling the inout of dates
        m_dates.interactable = true;
    }

    /// <summary>
    /// Selecting the date
    /// </summary>
    public void SelectDate()
    {
        // Options are 1-based day numbers at 0-based indexes, so index 0 becomes "1".
        m_selectedDate = (m_dates.value + 1).ToString();
    }


    /// <summary>
    /// Assign the countries in the dropdown
    /// </summary>
    private void AssignCountries()
    {
        TextAsset countriesFile = (TextAsset)Resources.Load("countries", typeof(TextAsset));

        Countries countries = JsonUtility.FromJson<Countries>(countriesFile.text);
        m_countryList = countries.countries;

        foreach (Country country in m_countryList)
        {

            Dropdown.OptionData countryData = new Dropdown.OptionData();
            countryData.text = country.name;
            m_countryDropdown.options.Add(countryData);
        }

        // Same default index as SetCountryUI, so the list must have at least 231 entries.
        m_countryDropdown.value = 230;
    }

    /// <summary>
    /// Checking if all active the registration button should be disabled or not
    /// </summary>
    public void CheckForChangeInRegistrationButtonState()
    {
        bool disableButton = false;

        foreach (Dropdown dropdown in m_compulsaryDropdowns)
        {
            // Inactive controls are skipped, so only whichever state control is showing counts as
            // required.
            if (dropdown.gameObject.activeInHierarchy && string.IsNullOrEmpty(dropdown.captionText.text))
            {
                disableButton = true;
                break;
            }
        }

        if (!disableButton)
        {
            foreach (InputField inputField in m_compulsaryInputFields)
            {
                if (inputField.gameObject.activeInHierarchy && string.IsNullOrEmpty(inputField.text))
                {
                    disableButton = true;
                    break;
                }
            }
        }

        if (!disableButton)
        {
            // This runs only when every active required dropdown and input field has a value.
            m_registerButton.interactable = true;
        }
        else
        {
            m_registerButton.interactable = false;
        }
    }

    /// <summary>
    /// Unloads the registration scene
    /// </summary>
    public void UnloadScene()
    {
        //Close
        m_gameManager.SendAnalyticsData(AnalyticsEventType.RegistrationClosed);

        //Reset Free Privilege
        PopUpClosed();
        // Closing is delayed 0.3 seconds after the pop-up-closed handling and analytics.
        m_gameManager.ClosePopUpScreen(SceneType.UserRegistration, 0.3f);
    }

    /// <summary>
    /// Getting the registration details and validating the data
    /// </summary>
    public void RegistrationClicked()
    {
        List<string> incorrectData = ValidateEnteredData();
        if (incorrectData == null)
        {
            // A null list means everything passed; sending happens only after the player confirms.
            m_gameManager.CreateGeneralPopUp("Are you sure?", GeneralPopUpOptions.yes, GeneralPopUpOptions.cancel, SendRegisterRequest);
        }
        else
        {
            string message = null;

            int invalidCount = 0;
            foreach(string invalid in incorrectData)
            {
                message += invalid;

                // "and" is added only after the first item, e.g. ["A","B","C"] gives "A andBC is
                // invalid".
                if (incorrectData.Count > 1 && invalidCount == 0)
                {
                    message += " and ";
                }

                invalidCount++;
            }

            message += " is invalid";

            m_gameManager.CreateGeneralPopUp(message, GeneralPopUpOptions.ok, GeneralPopUpOptions.none);
        }
    }

    /// <summary>
    /// To validate the entered staus
    /// </summary>
    private List<string> ValidateEnteredData()
    {
        //Variables
        List<string> wrongDataReason = null;

        //Validate contact details
        bool letterFound = false;
        string phoneNumber = m_contactInputFieldNumber.text;
        for (int i = 0; i < phoneNumber.Length; i++)
        {
            char c = phoneNumber[i];
            // Only letters are rejected; an empty number or one with symbols passes here.
            if (System.Char.IsLetter(c))
            {
                letterFound = true;
                break;
            }
        }

        if (letterFound)
        {
            string reason = "Contact Number";
            if (wrongDataReason == null)
            {
                wrongDataReason = new List<string>();
            }

            wrongDataReason.Add(reason);
        }

        // Returns null rather than an empty list when valid, which is what RegistrationClicked
        // tests for.
        return wrongDataReason;
    }

    /// <summary>
    /// Sending User Registration Data to the Server
    /// </summary>
    public void SendRegisterRequest()
    {
        //Craeting dictionary to send
        Dictionary<string, string> postRegister = new Dictionary<string, string>();
        postRegister.Add("firstName", m_firstNameInputField.text);
        postRegister.Add("lastName", m_lastNameInputField.text);
        postRegister.Add("shippingAddress1", m_addressLine1.text);
        postRegister.Add("shippingAddress2", m_addressLine2.text);

        postRegister.Add("emailID", m_gameManager.GetIndividualPlayerData(PlayerDataType.EmailID));
        postRegister.Add("areaCode", m_contactInputFieldCode.text);
        postRegister.Add("contactNO", m_contactInputFieldNumber.text);
        // These hold the values the dropdowns show, or the stored ones for returning players.
        postRegister.Add("birthDate", m_selectedDate);
        postRegister.Add("birthMonth", m_selectedMonth);
        postRegister.Add("city", m_city.text);
        // The dropdown index maps directly into m_countryList, since options were added in the
        // same order.
        postRegister.Add("country", m_countryList[m_countryDropdown.value].name);
        string state;
        // The active state control decides the source, matching the check in CheckForUSStates.
        if (m_statesInputField.gameObject.activeInHierarchy)
        {
            state = m_statesInputField.text;
        }
        else
        {
            state = m_USStatesDropdown.captionText.text;
        }
        postRegister.Add("state", state);
        postRegister.Add("zipCode", m_zipcode.text);

        //Display loading
        m_gameManager.ShowLoading("Saving details");
        m_gameManager.SendPostRequest(m_userRegistrationWebServicesURL, RegistrationResponseHandler, postRegister);
    }

    /// <summary>
    /// Getting responds from  the user registration webservice
    /// </summary>
    /// <param name="responseText">Response String</param>
    private void RegistrationResponseHandler(string responseText)
    {
        // The loading screen stays up in the offline case; only the other branch hides it.
        if (responseText.Equals("Internet not available. Try again later."))
        {
            m_gameManager.InternetNotAvailable();
        }
        else
        {
            m_gameManager.HideLoading();

            //Converting the response to a data structure
            m_userRegistrationResponse = JsonUtility.FromJson<UserRegistrationResponse>(responseText);

            //Check for Exisitence of Unique ID
            if (m_userRegistrationResponse.uniqueIDExists.Equals("1"))
            {
                //Checking the status and making sure server and client has same data
                if (m_userRegistrationResponse.Status.Equals("1"))
                {
                    //Register Completed
                    if (m_gameManager.GetIndividualPlayerData(PlayerDataType.RegistrationStatus).Equals(bool.TrueString))
                    {
                        m_gameManager.SendAnalyticsData(AnalyticsEventType.RegisterationUpdated);
                    }
                    else
                    {
                        m_gameManager.SendAnalyticsData(AnalyticsEventType.RegisterationCompleted);
                    }

                    //Save data on client
                    SaveRegistrationDetails();

                    //Remove the scene
                    UnloadScene();
                }
                else
                {
                    m_gameManager.ServicesFailedToLoad();
                }
            }
            else
            {
                m_gameManager.InvalidGameAccount();
            }
        }
    }

    /// <summary>
    /// Functions called when the registration data is successfully sent to the server for saving 
    /// </summary>
    private void SaveRegistrationDetails()
    {
        m_gameManager.SetIndividualPlayerData(PlayerDataType.AddressLine1, m_addressLine1.text);
        m_gameManager.SetIndividualPlayerData(PlayerDataType.AddressLine2, m_addressLine2.text);
        m_gameManager.SetIndividualPlayerData(PlayerDataType.City, m_city.text);

        //Saving the data
        m_gameManager.SetIndividualPlayerData(PlayerDataType.FirstName, m_firstNameInputField.text);
        m_gameManager.SetIndividualPlayerData(PlayerDataType.LastName, m_lastNameInputField.text);
        m_gameManager.SetIndividualPlayerData(PlayerDataType.AreaCode, m_contactInputFieldCode.text);
        m_gameManager.SetIndividualPlayerData(PlayerDataType.ContactNumber, m_contactInputFieldNumber.text);
        m_gameManager.SetIndividualPlayerData(PlayerDataType.BirthDate, m_selectedDate);
        m_gameManager.SetIndividualPlayerData(PlayerDataType.BirthMonth, m_selectedMonth);
        // Stored as bool.TrueString so that Convert.ToBoolean and the Equals check both read it
        // back as true.
        m_gameManager.SetIndividualPlayerData(PlayerDataType.RegistrationStatus, bool.TrueString);
        m_gameManager.SetIndividualPlayerData(PlayerDataType.Country, m_countryList[m_countryDropdown.value].name);
        if (m_statesInputField.gameObject.activeInHierarchy)
        {
            m_gameManager.SetIndividualPlayerData(PlayerDataType.State, m_statesInputField.text);
        }
        else
        {
            m_gameManager.SetIndividualPlayerData(PlayerDataType.State, m_USStatesDropdown.captionText.text);
        }
        m_gameManager.SetIndividualPlayerData(PlayerDataType.Zipcode, m_zipcode.text);
    }
}
