/*
 * Displays one level entry. UpdateItem stores the theme and level, sets the stars from the clear
 * record, picks a coloured or gray background and shows a number offset by the theme's base index.
 * It also enables the collider only for opened levels or when cheats are on. The episode methods
 * toggle the gate ground, sign and jewel box, and CoOpenJewelBox plays a timed opening sequence.
 * OnClick forwards to the static onClickLevel callback, which Release clears.
 */
using PriveLio;
using PriveLio.Diagnostics;
using Data;
using System;
using System.Collections;
using UnityEngine;

public class LevelItem : BMRecycler
{
    public tk2dSprite background;
    public tk2dTextMesh number;
    public tk2dSprite[] stars;
    public GameObject emptyStars;

    /// <summary>
    /// Indexed by the integer value of Level.Type, so this order has to follow that enum. Each
    /// entry is appended to "btn_stage_" to form the background sprite name.
    /// </summary>
    private string[] bgColors = new string[]{
        "red",
        "yellow",
        "green",
        "blue",
        "magenta",
        "orange",
        "penguin",
        "purple",
        "yeti"
    };

    /// <summary>
    /// Static, so a single handler is shared by every LevelItem, and assigning it replaces any
    /// previous handler.
    /// </summary>
    public static Action<LevelItem, Theme, Level> onClickLevel;

    private Theme theme;
    public Level level;


    // INSPECTOR
    [SerializeField]
    public tk2dSprite ground;
    [SerializeField]
    public tk2dSprite sign;
    [SerializeField]
    public tk2dTextMesh signNumber;
    [SerializeField]
    public float splinePos;
    [SerializeField]
    public GameObject jewelBox;
    public GameObject jewelBoxIdle;
    public GameObject jewelBoxOpening;
    public GameObject jewelBoxOpened;

    private BoxCollider boxCollider;


    /// <summary>
    /// Caches the collider for UpdateItem, which therefore depends on Awake having run first.
    /// </summary>
    private void Awake()
    {
        this.boxCollider = this.GetComponent<BoxCollider>();
    }

    public void UpdateItem(Theme _theme, Level _level)
    {
        Debugger.Assert(_theme != null);
        Debugger.Assert(_level != null);

        this.theme = _theme;
        this.level = _level;

        // Stars show only for levels that are both opened and cleared; in every other case the
        // empty-star frame and all stars are hidden.
        if (_level.Opened == true && _level.record.Cleared)
        {
            emptyStars.SetActive(true);

            // Each star is enabled, then kept with the filled sprite if its index is below the
            // grade, and hidden otherwise. With three stars and Grade 2, stars 0 and 1 show and
            // star 2 is hidden.
            for (int i = 0; i < stars.Length; i++)
            {
                stars[i].gameObject.SetActive(true);
                if (stars[i].gameObject.activeSelf)
                {
                    if (i < _level.record.Grade)
                    {
                        stars[i].gameObject.SetActive(true);
                        stars[i].spriteName = "score_star_01";
                    }
                    else
                    {
                        stars[i].gameObject.SetActive(false);
                    }
                }
                
            }
        }
        else
        {
            emptyStars.SetActive(false);

            for (int i = 0; i < stars.Length; i++)
            {
                stars[i].gameObject.SetActive(false);
            }
        }

        if (_level.Opened)
        {
            Debugger.Assert((int)_level.Type < bgColors.Length);
            background.spriteName = "btn_stage_"+bgColors[(int)_level.Type];
        }
        else
        {
            background.spriteName = "btn_stage_gray";
        }

        // The displayed number is one-based and continues across themes; baseIndex 90 with Index 9
        // gives n = 100.
        int n = theme.baseIndex + _level.Index +1;
        
        // Numbers of 100 and above are drawn at 0.8 scale, so 100 is shrunk while 99 is not.
        number.scale = (n < 100) ? Vector3.one : (Vector3.one * 0.8f);
        number.text = n.ToString();

        // Locked levels cannot be clicked unless Profile.IsEnableCheat is set.
        boxCollider.enabled = (_level.Opened || Profile.IsEnableCheat);
    }

    /// <summary>
    /// Reads this.theme, so UpdateItem must have run first; otherwise the Index check throws on a
    /// null theme.
    /// </summary>
    public void SetEpisodeGate(Episode episode)
    {
        PriveLio.Diagnostics.Debugger.Assert(episode != null);
        
        ground.gameObject.SetActive(true);
        sign.gameObject.SetActive(true);

        if (theme.Index == 2)
        {
            ground.spriteName = @"object_5_block_big";
        }
        else
        {
            ground.spriteName = @"object_block_big";
        }

        signNumber.text = episode.requireStarCount.ToString();
        signNumber.Commit();
    }    
    public void SetEpisodeSign(Episode episode)
    {
        PriveLio.Diagnostics.Debugger.Assert(episode != null);

        // The sign stays visible only while the episode is not yet opened.
        if (episode.record.IsOpened == true)
        {
            sign.gameObject.SetActive(false);
        }
        else
        {
            sign.gameObject.SetActive(true);
        }
    }
    public void SetJewelBox(Episode episode)
    {
        PriveLio.Diagnostics.Debugger.Assert(episode != null);

        if (episode.record.GainedReward == true)
        {
            jewelBox.SetActive(false);
        }
        else
        {
            jewelBox.SetActive(true);
        }
    }

    /// <summary>
    /// Must run as a Unity coroutine. The reward sound plays after 1.5 s, the opening object is
    /// swapped for the opened one at 3 s, and the whole jewel box is hidden at 5 s.
    /// </summary>
    public IEnumerator CoOpenJewelBox()
    {
        this.jewelBoxIdle.SetActive(false);
        this.jewelBoxOpening.SetActive(true);

        yield return new WaitForSeconds(1.5f);

        BMSoundHelper.Play("episode_clear_reward", false, 1.0f);
        
        yield return new WaitForSeconds(1.5f);

        this.jewelBoxOpening.SetActive(false);
        this.jewelBoxOpened.SetActive(true);
        yield return new WaitForSeconds(2f);

        this.jewelBox.SetActive(false);
    }

    private void OnClick(tk2dUIItem item)
    {
        if (onClickLevel != null)
        {
            onClickLevel(this, theme, level);

        }
    }

    /// <summary>
    /// Because onClickLevel is static, releasing any one item clears the handler for all items, so
    /// it has to be assigned again afterwards.
    /// </summary>
    public override void Release()
    {
        base.Release();

        onClickLevel = null;
    }
}
