/*
 * Draws bosses without repeats from a static pool of ids 1 to 8 and shows the drawn one. Awake
 * fills the pool once per run. Each BOSSGenerate call then picks a random remaining id and stores
 * it in the static bossId. It calls the matching EventSQL method on this same GameObject, clears
 * the children of firstLocation and puts that boss's sprite from Resources on its Image. The drawn
 * id is removed, so the pool shrinks by one per call and is empty after eight calls.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Linq;
using UnityEngine.UI;

public class BOSSManager : MonoBehaviour
{
    /// <summary>
    /// Pool of boss ids not yet drawn. Because it is static, it outlives scene loads and is shared
    /// by every BOSSManager, so ids removed in one scene stay removed in the next.
    /// </summary>
    public static List<int> LevelId1 = new List<int>();
    /// <summary>
    /// Index into LevelId1 chosen by the last draw, not the boss id itself; the id is
    /// LevelId1[id1].
    /// </summary>
    private int id1;
    public static List<int> LevelId2;
    public static List<int> LevelId3;
    /// <summary>
    /// Id of the last boss drawn, from 1 to 8, kept static so other code can read it after the
    /// draw.
    /// </summary>
    public static int bossId;
    /// <summary>
    /// UI slot whose Image shows the drawn boss; its children are destroyed on each draw.
    /// </summary>
    public GameObject firstLocation;
    /// <summary>
    /// Guards the one-time fill of LevelId1. The list is static, so without this every Awake would
    /// add ids 1 to 8 again and bring back bosses already fought. A new run clears what the last
    /// one left before the fill.
    /// </summary>
    public static bool One = false;
    
    private void Awake()
    {
        if (One == false)
        {
            LevelId1.Clear();
            LevelId1.Add(1);
            LevelId1.Add(2);
            LevelId1.Add(3);
            LevelId1.Add(4);
            LevelId1.Add(5);
            LevelId1.Add(6);
            LevelId1.Add(7);
            LevelId1.Add(8);
            One = true;
        }
    }
    
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Draws one boss. The branches differ only in the EventSQL call and the sprite path; each one
    /// sets bossId, empties firstLocation, shows the sprite and removes the id. Needs an EventSQL
    /// component on the same GameObject.
    /// </summary>
    public void BOSSGenerate()
    {
        EventSQL eventSQL = GetComponent<EventSQL>();
        // Random.Range with int bounds excludes the upper bound, so the index runs from 0 to Count
        // - 1. Example: with pool {2, 5, 7} the index is 0, 1 or 2; index 1 picks 5, WhiteWolf
        // runs, and Remove(5) leaves {2, 7}. With an empty pool Range(0, 0) returns 0 and
        // LevelId1[0] throws.
        id1 = UnityEngine.Random.Range(0, LevelId1.Count);
        if (LevelId1[id1] == 1)
        {
            bossId = LevelId1[id1];
            eventSQL.Slime();
            // Clears what was shown before so only the new boss sprite fills the slot; Destroy
            // takes effect at the end of the frame.
            foreach (Transform child in firstLocation.transform)
            {
                Destroy(child.gameObject);
            }
            
            Image image = firstLocation.GetComponent<Image>();
            Sprite spriteSource = Resources.Load<Sprite>("Boss/史莱姆");
            image.sprite = spriteSource;
            // Keeps the sprite's proportions inside the Image rect instead of stretching it.
            image.preserveAspect = true;
            // Remove takes the value, not the index, so it deletes id 1 wherever it sits and keeps
            // the other ids in order.
            LevelId1.Remove(1);
        }
        else if (LevelId1[id1] == 2)
        {
            bossId = LevelId1[id1];
            eventSQL.GreenWingedBug();
            foreach (Transform child in firstLocation.transform)
            {
                Destroy(child.gameObject);
            }
            
            Image image = firstLocation.GetComponent<Image>();
            Sprite spriteSource = Resources.Load<Sprite>("Boss/绿翅虫");
            image.sprite = spriteSource;
            image.preserveAspect = true;
            LevelId1.Remove(2);
        }
        else if (LevelId1[id1] == 3)
        {
            bossId = LevelId1[id1];
            eventSQL.GoblinEngineer();
            foreach (Transform child in firstLocation.transform)
            {
                Destroy(child.gameObject);
            }
            
            Image image = firstLocation.GetComponent<Image>();
            Sprite spriteSource = Resources.Load<Sprite>("Boss/哥布林工程师");
            image.sprite = spriteSource;
            image.preserveAspect = true;
            LevelId1.Remove(3);
        }
        else if (LevelId1[id1] == 4)
        {
            bossId = LevelId1[id1];
            eventSQL.RockyStatue();
            foreach (Transform child in firstLocation.transform)
            {
                Destroy(child.gameObject);
            }
            
            Image image = firstLocation.GetComponent<Image>();
            Sprite spriteSource = Resources.Load<Sprite>("Boss/磐岩魔像");
            image.sprite = spriteSource;
            image.preserveAspect = true;
            LevelId1.Remove(4);
        }
        else if (LevelId1[id1] == 5)
        {
            bossId = LevelId1[id1];
            eventSQL.WhiteWolf();
            foreach (Transform child in firstLocation.transform)
            {
                Destroy(child.gameObject);
            }
            
            Image image = firstLocation.GetComponent<Image>();
            Sprite spriteSource = Resources.Load<Sprite>("Boss/白狼");
            image.sprite = spriteSource;
            image.preserveAspect = true;
            LevelId1.Remove(5);
        }
        else if (LevelId1[id1] == 6)
        {
            bossId = LevelId1[id1];
            eventSQL.OrcCommander();
            foreach (Transform child in firstLocation.transform)
            {
                Destroy(child.gameObject);
            }
            
            Image image = firstLocation.GetComponent<Image>();
            Sprite spriteSource = Resources.Load<Sprite>("Boss/兽人督军");
            image.sprite = spriteSource;
            image.preserveAspect = true;
            LevelId1.Remove(6);
        }
        else if (LevelId1[id1] == 7)
        {
            bossId = LevelId1[id1];
            eventSQL.PumpkinMonster();
            foreach (Transform child in firstLocation.transform)
            {
                Destroy(child.gameObject);
            }
            
            Image image = firstLocation.GetComponent<Image>();
            Sprite spriteSource = Resources.Load<Sprite>("Boss/南瓜怪");
            image.sprite = spriteSource;
            image.preserveAspect = true;
            LevelId1.Remove(7);
        }
        else if (LevelId1[id1] == 8)
        {
            bossId = LevelId1[id1];
            eventSQL.Vampire();
            foreach (Transform child in firstLocation.transform)
            {
                Destroy(child.gameObject);
            }
            
            Image image = firstLocation.GetComponent<Image>();
            Sprite spriteSource = Resources.Load<Sprite>("Boss/吸血鬼");
            image.sprite = spriteSource;
            image.preserveAspect = true;
            LevelId1.Remove(8);
        }
    }
}
