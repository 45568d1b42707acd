/*
 * Represents one gallery thumbnail and the sprites shown when it is opened. Non-preset CG slots
 * load their sprites synchronously from Resources, dropping any whose name contains "blur".
 * Non-preset background slots instead queue an asset bundle with AssetBundleLoader and poll
 * AssetManager each frame until the sprites arrive. While that wait runs, the slot shows a loading
 * sprite and cannot be clicked. Preset slots use the sprites already set in textures and are never
 * unloaded.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Utage;
using System.Linq;

public class GallerySlot : MonoBehaviour
{
    public bool isUnlocked;
    public string unlockKey;
    
    public List<Sprite> textures;

    public bool isCG;

    public Sprite loadingSprite;
    
    public bool isLoading;
    /// <summary>
    /// Set from outside to stop the polling in WaitForSpriteLoad.
    /// </summary>
    public bool cancelLoading;

    public bool isPreset = false;

    private void FixedUpdate()
    {
        if (isLoading)
        {
        }
    }
    

    public void ClickGalleryImage()
    {
        // Locked slots ignore clicks, so ExtrasUI only ever receives unlocked ones.
        if (isUnlocked)
        {
            var extrasUI = FindObjectOfType<ExtrasUI>();
            extrasUI.ClickGalleryImage(this);
        }
    }

    public void SetIsUnlocked(bool isUnlocked)
    {
        this.isUnlocked = isUnlocked;
        if(isUnlocked == false)
        {
            // Locked slots lose their hover effect; passing true leaves the hover state untouched.
            var overImage = gameObject.GetComponentInChildren<MouseOverImage>();
            overImage.DisableMouseOver();
        }
    }


    public void LoadImages()
    {
        if(isPreset == false) //Not Presets
        {
            string filePath = string.Empty;
            if (isCG)
            {
                filePath = "SampleLive2D/Texture/Event/" + unlockKey + "/";
            }
            else
            {
                filePath = "SampleLive2D/Texture/Background/" + unlockKey + "/";
            }

            // Only the non-CG path contains "Background", so this branch is taken exactly when
            // isCG is false.
            if(filePath.Contains("Background"))
            {
                isLoading = true;
                // The placeholder stays in textures until WaitForSpriteLoad removes it.
                textures.Add(loadingSprite);
                gameObject.SetActive(true);
                EnableClickingSlot(false);
                // An unlocked slot hands its bundle to the loader, which loads the sprites waited for below
                if (isUnlocked)
                {
                    FindObjectOfType<AssetBundleLoader>().loadQueue.Add(new AssetManager.BundleUnlock(unlockKey, AssetManager.GetAssetBundleName(unlockKey)));
                }
                StartCoroutine(WaitForSpriteLoad());
                return;
            }

            Sprite[] resourcesList = Resources.LoadAll<Sprite>(filePath);
            // The name match is case-insensitive, so "Blur" and "BLUR" variants are dropped too.
            var unblurXList = resourcesList.Where(i => !i.name.ToLower().Contains("blur")).ToList();
            textures = new List<Sprite>();
            foreach (Sprite resource in unblurXList)
            {
                textures.Add(resource);
            }
        }
        else // Use particular sprite as preset
        {
            Image image = gameObject.GetComponentInChildren<Image>();
            image.sprite = textures[0];
            EnableClickingSlot(true);
        }

    }

    public void UnloadImages()
    {
        if (isPreset == false) //If not a preset
        {
            foreach(Sprite texture in textures)
            {
                // Unloads each sprite asset through Resources so its memory can be released when
                // the slot closes.
                Resources.UnloadAsset(texture);
            }
            textures = new List<Sprite>();
        }
    }

    public IEnumerator WaitForSpriteLoad()
    {
        Sprite[] sprites = AssetManager.GetSpriteListForUnlock(unlockKey);
        // Polls once per frame until AssetManager returns a list or loading is cancelled.
        while (sprites == null)
        {
            sprites = AssetManager.GetSpriteListForUnlock(unlockKey);

            if (cancelLoading == true)
            {
                break;
            }
            
            yield return null;
        }

        // On cancel, the loading sprite stays in place and clicking remains disabled.
        if (cancelLoading == false)
        {
            foreach (Sprite sprite in sprites)
            {
                if (!sprite.name.ToLower().Contains("blur"))
                {
                    textures.Add(sprite);
                }
            }
            textures.Remove(loadingSprite);
            Image image = gameObject.GetComponentInChildren<Image>();
            // With the placeholder removed, the thumbnail shows the first non-blur sprite.
            image.sprite = textures[0];
            EnableClickingSlot(true);
        }



        isLoading = false;
    }

    public void EnableClickingSlot(bool isEnable)
    {
        // Toggles both the hover script and the child Image's raycast target, so a disabled slot
        // receives no pointer events at all.
        MouseOverImage overImage = gameObject.GetComponentInChildren<MouseOverImage>();
        GameObject child = overImage.gameObject;
        overImage.enabled = isEnable;
        child.GetComponent<Image>().raycastTarget = isEnable;
    }
}
