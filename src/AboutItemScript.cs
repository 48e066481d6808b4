/*
 * Popup that shows the item stored in GameData.itemBasicData, filling its name, description and
 * image once in Awake, and closes itself through the game manager.
 */
using UnityEngine;
using UnityEngine.UI;

public class AboutItemScript : PopUpScript
{

    [SerializeField]
    private Text m_itemName;
    [SerializeField]
    private Image m_itemImage;
    [SerializeField]
    private Text m_itemDescription;

    #region Mono Methods
    protected override void Awake()
    {
        base.Awake();
        InitializeItems();
    }
    #endregion Mono Methods

    #region Private Methods
    void InitializeItems()
    {
        AssignMetadata();
    }

    /// <summary>
    /// GameData.itemBasicData is read only at wake time, so it must be stored before this popup
    /// loads; later changes to it are not shown here.
    /// </summary>
    void AssignMetadata()
    {
        m_itemName.text = GameData.itemBasicData.name;
        m_itemDescription.text = GameData.itemBasicData.description;
        m_itemImage.sprite = GameData.itemBasicData.image;
    }
    #endregion Private Methods

    #region Restricted Methods
    public void UnloadScene()
    {
        PopUpClosed();
        m_gameManager.ClosePopUpScreen(SceneType.AboutItem, 0.3f);
    }
    #endregion Restricted Methods
}
