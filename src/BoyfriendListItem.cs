/*
 * Fills one row of a boyfriend list popup from a Boyfriend record and handles that row's invite
 * and leave buttons. Start removes the row's own UIPanel and runs SetInfoRoutine. That routine
 * picks a locked or unlocked look from rewardTimer and takes the icon from Boyfriends, or else
 * loads a PNG from persistent storage. It then switches the buttons when this boyfriend is the
 * player's current one and marks claimed gifts. InviteClicked makes this boyfriend current,
 * regenerates the home scene if one is found and closes the latest popup.
 */
using System.Collections;
using UnityEngine;
using System.IO;
using System;

public class BoyfriendListItem : MonoBehaviour
{
    public BoyfriendScrollListManager bsm;
    public Boyfriend boyfriend;
    public GameObject lockBlock;
    public GameObject inviteButton;
    public GameObject avatar;
    public GameObject leaveButton;
    public UILabel bfName;
    public UILabel bfTitle;
    public UISprite bg;
    public UITexture icon;
    public UISprite[] gift = new UISprite[3];

    // Use this for initialization
    void Start ()
    {
        // The panel is removed before SetInfo runs, so the row's widgets are updated without their
        // own panel.
        Destroy (transform.GetComponent<UIPanel> ());
        SetInfo ();
    }
	
    /// <summary>
    /// Only 1 selects the "_a" background; 0, negatives and every other value select "_b".
    /// </summary>
    public void SetBgType(int type)
    {
        if (type == 1)
        {
            bg.spriteName = "bfList_roll_a";
        }
        else
        {
            bg.spriteName = "bfList_roll_b";
        }
    }

    public void SetInfo ()
    {
        StartCoroutine (SetInfoRoutine ());
    }

    public IEnumerator SetInfoRoutine ()
    {
        // A rewardTimer of -1 is treated as locked: the name and title become "???", the lock
        // block and avatar show, and neither button is visible.
        if (boyfriend.rewardTimer == -1)
        {
            leaveButton.SetActive (false);
            inviteButton.SetActive (false);
            lockBlock.SetActive (true);
            avatar.SetActive (true);
            bfName.text = "???";
            bfTitle.text = "???";
        }
        else
        {
            leaveButton.SetActive (false);
            inviteButton.SetActive (true);
            lockBlock.SetActive (false);
            avatar.SetActive (false);
            bfName.text = boyfriend.boyfriendName;
            bfTitle.text = boyfriend.title;
        }

        // When Boyfriends returns no texture, the routine waits for the disk load so that the
        // steps below run after the icon is set; if that load fails, the icon stays null.
        icon.mainTexture = Boyfriends.GetIconOfBoyfriend (boyfriend);

        if (icon.mainTexture == null)
        {
            yield return StartCoroutine (LoadIconFromPersistent (boyfriend, delegate (Texture2D result)
            {
                icon.mainTexture = result;
            }));
        }

        // This runs after the locked/unlocked branch and overrides it: the current boyfriend shows
        // leave instead of invite even when rewardTimer is -1, although the name then stays "???".
        if (Globals.mainPlayer.CurrentBoyfriendId == boyfriend.boyfriendId)
        {
            leaveButton.SetActive (true);
            inviteButton.SetActive (false);
            lockBlock.SetActive (false);
        }

        // Reads exactly three entries of rewardClaimed to match the three gift sprites; unclaimed
        // gifts keep whatever sprite they already had.
        for (int i = 0; i < 3; i++)
        {
            if (boyfriend.rewardClaimed[i] == 1)
            {
                gift[i].spriteName = "bf_gift_unlock";
            }
        }

        yield return null;
    }

    public void InviteClicked ()
    {
        Log.Debug ("invite clicked, boyfriend id " + boyfriend.boyfriendId);
        Log.Debug ("BF List Item Boyfriend invited: " + boyfriend.boyfriendId);
        // The id is set before the home scene is regenerated, so RegenCharacters runs with the new
        // choice already stored.
        Globals.mainPlayer.CurrentBoyfriendId = boyfriend.boyfriendId;

        // If no "Init" object or HomeScene is found, only the id changes and the popup still
        // closes.
        GameObject initObj = GameObject.Find ("Init");

        if (initObj != null)
        {
            HomeScene scene = initObj.GetComponent<HomeScene> ();

            if (scene != null)
            {
                scene.giftThinkingObj.SetActive (false);
                scene.RegenCharacters ();
            }
        }

        PopupManager.HideLatestPopup ();
    }

    public void LeaveClicked ()
    {
        Log.Warning ("Leave Clicked");

        PopupManager.ShowThrowBoyfriendPopup (false);
        PopupManager.HideLatestPopup ();
    }

    public IEnumerator LoadIconFromPersistent (Boyfriend bf, System.Action<Texture2D> returnMe)
    {
        WWW loader = new WWW ("file://" + Application.persistentDataPath + Path.DirectorySeparatorChar + "bf_" + bf.boyfriendId + "_icon.png");
        yield return loader;

        // returnMe is invoked only on success; on an error or a null texture the callback never
        // runs.
        if (loader.error != null)
        {
            Log.Debug ("BF List Item Cannot open the icon file " + bf.boyfriendId + " icon");
        }
        else if (loader.texture != null)
        {
            returnMe (loader.texture);
        }
        else
        {
            Log.Debug ("BF List Item Cannot load the texture from assetbundle " + bf.boyfriendId + " icon");
        }
    }
}
