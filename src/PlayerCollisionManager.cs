using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tracks HP and treasures left, sheds add-on children on a crash and restores them when a loose
/// part with the same tag is touched.
/// </summary>
public class PlayerCollisionManager : MonoBehaviour
{
    // variables
    [SerializeField] private List<string> AddonsTagsToLoseInOrder;
    [SerializeField] private Text treasureRemainingText;
    [SerializeField] private float partFadeSpeed = 5f, immuneToCollisionsDuration = 2f;
    [SerializeField] private int treasureAmountToCollect = 5, maxHP = 6;
    [SerializeField] private AudioSource collisionAudio, itemGetAudio;
    /// <summary>
    /// collectingTreasure stops a treasure whose collider is already off being counted again.
    /// </summary>
    private bool immuneToCollisions, foundPartToRemove, collectingTreasure;
    private int treasuresRemaining, currentHP;
    private float immuneToCollisionsTimer;

    // properties
    public int TreasuresRemaining { get { return treasuresRemaining; } }
    public int MaxHP {  get { return maxHP; } }
    public int CurrentHP { get { return currentHP; } }

    // methods
    private void Start()
    {
        treasuresRemaining = treasureAmountToCollect;
        treasureRemainingText.text = "Treasures left: " + treasuresRemaining.ToString();
        currentHP = maxHP;
    }

    private void Update()
    {
        if (immuneToCollisions)
        {
            immuneToCollisionsTimer += Time.deltaTime; // has invincibility timer been reached?
            if(immuneToCollisionsTimer >= immuneToCollisionsDuration)
            {
                immuneToCollisions = false;
                immuneToCollisionsTimer = 0f;
            }
        }
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        // Crashes while immune, or with Ignore_Crash objects, cost no HP and shed no part.
        if (!immuneToCollisions && !other.transform.CompareTag("Ignore_Crash")) 
        {
            currentHP -= 1; // remove an HP
            currentHP = currentHP < 0 ? 0 : currentHP; // health cannot go below 0

            collisionAudio.Play(); // play sound
           
            foundPartToRemove = false;

            // Tags are tried in list order and the first tag with any active child wins. Every
            // active child with that tag fades, not just one.
            for(int a = 0; a < AddonsTagsToLoseInOrder.Count; a++)
            {
                for (int i = 0; i < transform.childCount; i++) 
                {
                    Transform child = transform.GetChild(i); // go through each spaceship part

                    if (child.CompareTag(AddonsTagsToLoseInOrder[a])) // check it against the list of items to lose, in order
                    {
                        if (child.gameObject.activeSelf) 
                        {
                            StartCoroutine(FadeOutAndDeactivateObject(child.gameObject)); // lose the item by fading it out
                            foundPartToRemove = true;
                        } 
                    }
                }
                
                if (foundPartToRemove)
                {
                    break;
                }
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Treasure"))
        {
            collectingTreasure = !other.enabled;
            StartCoroutine(FadeOutAndDeactivateObject(other.gameObject)); // collect the treasure by fading it out
            itemGetAudio.Play();
            // Disabling the collider stops the treasure from triggering again while it fades.
            other.enabled = false;
            return;
        }

        // Counts inactive matching children so HP is restored once per pickup, even when several
        // children share the tag.
        int existingPartCounter = 0;

        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);

            if (other.CompareTag(child.tag)) 
            {
                if (!child.gameObject.activeSelf)
                {
                    existingPartCounter += 1;
                    if (AddonsTagsToLoseInOrder.Contains(other.tag) && existingPartCounter == 1) 
                    {
                        // restore an HP
                        currentHP += 1;
                        currentHP = currentHP > maxHP ? maxHP : currentHP;
                        itemGetAudio.Play();
                    }

                    child.gameObject.SetActive(true); // this setting to true instead of leaving it as false prevents mouse tracking from freaking out for small amount of time
                    StartCoroutine(FadeInObject(child.gameObject)); // make spaceship part appear again by fading in
                    other.gameObject.SetActive(false); // removes part that was picked up
                }
            }
        }
    }

    /// <summary>
    /// With partFadeSpeed 5, alpha rises 0.05 per step, so about 20 steps of at least 0.01 s each.
    /// </summary>
    private IEnumerator FadeInObject(GameObject obj)
    {
        SpriteRenderer sprite = obj.GetComponent<SpriteRenderer>();

        if(sprite != null) 
        {
            immuneToCollisions = true; // trigger invincibility
            Color color = sprite.color;
            while(color.a < 1f) // while not on maximum opacity
            {
                color.a += 0.01f * partFadeSpeed; // increase opacity slowly
                sprite.color = color;
                yield return new WaitForSeconds(0.01f); // pause to allow gradual color change
            }
        }

        yield return null;
    }

    /// <summary>
    /// StartCoroutine runs this up to its first yield at once, so immunity and the treasure count
    /// update in the same frame as the hit.
    /// </summary>
    private IEnumerator FadeOutAndDeactivateObject(GameObject obj)
    {
        SpriteRenderer sprite = obj.GetComponent<SpriteRenderer>();

        if (sprite != null)
        {
            if(obj.CompareTag("Treasure") && !collectingTreasure) // if object being faded away is a treasure
            {
                // decrease by one when its collected
                treasuresRemaining -= 1; 
                treasuresRemaining = treasuresRemaining < 0 ? 0 : treasuresRemaining; // check for negative numbers

                // update remaining treasure UI
                treasureRemainingText.text = "Treasures left: " + treasuresRemaining.ToString();
                collectingTreasure = true; // prevents a bug where multiple collections are registered at once
            }
            immuneToCollisions = true; // trigger invincibility
            Color color = sprite.color;
            // With partFadeSpeed 5, alpha drops 0.05 per step, so about 20 steps from full
            // opacity.
            while (color.a > 0f) // while not fully transparent
            {
                color.a -= 0.01f * partFadeSpeed; // decrease opacity slowly
                sprite.color = color;
                yield return new WaitForSeconds(0.01f); // pause to allow gradual color change
            }

            if (obj.CompareTag("Treasure") && color.a <= 0f) 
            {
                collectingTreasure = false; // allow collection of other items
            }
        }

        // Without a SpriteRenderer the object is deactivated at once and no immunity is set.
        obj.SetActive(false); // now deactivate game object

        yield return null;
    }
}
