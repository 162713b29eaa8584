/*
 * Displays one prop. Show looks up the prop's config by id, then fills the optional icon, name and
 * count views; Hide only deactivates the object. Show returns before activating the object when
 * the data or config is missing, so that slot keeps its previous active state.
 */
using SQLite3TableDataTmp;
using UnityEngine;
using UnityEngine.UI;
using WordTown.Data;
using Framework.Tools;
using WordTown.Manager;
using WordTown.ResourcesAPI;
using Debug = ThirdParty.Debug.Log;

public class UIProp : MonoBehaviour
{
    public Transform iconRoot;
    public Text propName;
    public Text count;
    public string countFormat;

    private PropLocalData mPropLocalData;
    private PropConfig mPropConfig;

    public void Show(PropLocalData pPropLocalData)
    {
        mPropLocalData = pPropLocalData;
        if(mPropLocalData == null)
        {
            Debug.Error("Param is Null!");
            return;
        }

        mPropConfig = Singleton<DataManager>.Instance.SelectConfigById<PropConfig>(mPropLocalData.Id);
        if (mPropConfig == null)
        {
            Debug.Error("DataManager.Instance.SelectById<PropConfig>() return null, PropID: " + mPropLocalData.Id);
            return;
        }

        // Reached only after both the data check and the config lookup succeed.
        gameObject.SetActive(true);
        SetIcon();
        SetPropName();
        SetCount();
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    private void SetIcon()
    {
        // Every view field is optional, and a null one is skipped.
        if (iconRoot == null)
        {
            return;
        }

        // The icon prefab's file name is the prop id.
        GameObject asset = Singleton<ResourcesManager>.Instance.Load<GameObject>("UI/Prefabs/Prop/" + mPropLocalData.Id);
        if (asset == null)
        {
            Debug.Error("Load Icon faild! ID: " + mPropLocalData.Id);
            return;
        }

        // The icon of an earlier Show is removed, so a repeated Show keeps one icon.
        iconRoot.ClearChild();
        Instantiate(asset, iconRoot);
    }

    private void SetPropName()
    {
        if (propName != null)
        {
            // The display name comes from a second table, keyed by the config's NameId.
            DescribeConfigEN describeConfig = Singleton<DataManager>.Instance.SelectConfigById<DescribeConfigEN>(mPropConfig.NameId);
            if (describeConfig == null)
            {
                Debug.Error("DataManager.Instance.SelectById<DescribeConfigEN> return null! ID: " + mPropConfig.NameId);
                return;
            }
            propName.text = describeConfig.Describe;
        }
    }

    private void SetCount()
    {
        if (count != null)
        {
            // Without a format the bare number is shown; otherwise CommonMethod.GetText fills
            // countFormat with the count.
            if (string.IsNullOrEmpty(countFormat))
            {
                count.text = mPropLocalData.Count.ToString();
            }
            else
            {
                count.text = CommonMethod.GetText(countFormat, mPropLocalData.Count);
            }
        }
    }
}
