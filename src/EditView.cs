/*
 * Drives a three-part step sequencer editor for rain, thunder and snow, where each part has 16
 * steps laid out as a 4x4 grid of pitch objects. The keyboard moves a selected step and raises or
 * lowers its pitch. Start builds every scene object once and hides most of them, then starts the
 * ChucK script edit.ck and attaches syncers for its playback globals. Each frame, Update switches
 * between an edit view and a play view with P and E and handles the editing keys. It also moves
 * each weather's cloud from the current step toward the next as the shared cloudPercent value
 * advances. Every edit is pushed to ChucK through Notify.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class EditView : MonoBehaviour
{
    /// <summary>
    /// Pitch prefabs are indexed by pitch value. InitEdit reads entries up to the second dimension
    /// of the matching m_*_pitches array, so rain and snow need five entries and thunder four.
    /// InitPlay reuses entries from index 1 upward for the performers.
    /// </summary>
    public GameObject[] the_rainPitchPrefab = new GameObject[5];
    public GameObject[] the_thunderPitchPrefab = new GameObject[4];
    public GameObject[] the_snowPitchPrefab = new GameObject[5];
    public GameObject the_cloudPrefab;
    public GameObject the_rainPrefab;
    public GameObject the_thunderPrefab;
    public GameObject the_snowPrefab;
    public GameObject the_umbrellaPrefab;
    public GameObject the_closedPrefab;
    public GameObject the_flashPrefab;

    /// <summary>
    /// One cloud per weather: index 0 is rain, 1 is thunder and 2 is snow.
    /// </summary>
    private GameObject[] m_clouds;
    /// <summary>
    /// Step-by-pitch grid: each of the 16 steps has one object per pitch. In the edit view, only
    /// the object at column rainPitch[step] is active; the thunder and snow grids follow the same
    /// rule.
    /// </summary>
    private GameObject[,] m_rain_pitches = new GameObject[16, 5];
    private GameObject[,] m_thunder_pitches = new GameObject[16, 4];
    private GameObject[,] m_snow_pitches = new GameObject[16, 5];
    /// <summary>
    /// Performer i shows pitch i+1, so pitch 0 has no performer; thunder has three performers
    /// because it has one fewer pitch.
    /// </summary>
    private GameObject[] m_rain_perform =  new GameObject[4];
    private GameObject[] m_thunder_perform = new GameObject[3];
    private GameObject[] m_snow_perform = new GameObject[4];
    private GameObject m_rain;
    private GameObject m_thunder;
    private GameObject m_snow;
    /// <summary>
    /// One flash marker per step, shown only while that step is the ChucK side's current step and
    /// its pitch is non-zero.
    /// </summary>
    private GameObject[] m_rain_flash = new GameObject[16];
    private GameObject[] m_thunder_flash = new GameObject[16];
    private GameObject[] m_snow_flash = new GameObject[16];
    /// <summary>
    /// Umbrella and closed objects sit in pairs above each performer; in play mode exactly one of
    /// each pair is active.
    /// </summary>
    private GameObject[] m_rain_umbrella =  new GameObject[4];
    private GameObject[] m_thunder_umbrella = new GameObject[3];
    private GameObject[] m_snow_umbrella = new GameObject[4];
    private GameObject[] m_rain_closed =  new GameObject[4];
    private GameObject[] m_thunder_closed = new GameObject[3];
    private GameObject[] m_snow_closed = new GameObject[4]; 

    /// <summary>
    /// Each band is 200 wide on x. InitPlay and Update shift these bounds temporarily and must
    /// restore them, because later code reads them again and expects these starting values.
    /// </summary>
    private float left_rain = -320, right_rain = -120, left_thunder = -100, right_thunder = 100, left_snow = 120, right_snow = 320, top = 250;
    /// <summary>
    /// Pitch index per step, 0 by default. A and D clamp it to 0..4 for rain and snow and to 0..3
    /// for thunder. It doubles as the column of the visible object in the pitch grids.
    /// </summary>
    private int[] rainPitch = new int[16], thunderPitch = new int[16], snowPitch = new int[16];

    /// <summary>
    /// Selected step, 0..15, read as row currentEdit / 4 and column currentEdit % 4; the arrow keys
    /// keep it in that range.
    /// </summary>
    private int currentEdit = 0;
    /// <summary>
    /// These values are also sent to ChucK as currentWeather. Every if/else chain on them treats
    /// any value other than RAIN or THUNDER as snow.
    /// </summary>
    private static int RAIN = 0, THUNDER = 1, SNOW = 2;
    private int currentWeather = RAIN;
    /// <summary>
    /// True while the edit view is showing and the play view still needs setting up; false once
    /// play setup has run. Update uses it so that each view switch happens once per P or E press,
    /// not every frame.
    /// </summary>
    private bool isActivate = true;
    /// <summary>
    /// Each syncer mirrors one ChucK global; Update polls them every frame through GetCurrentValue.
    /// </summary>
    private ChuckFloatSyncer m_cloudPercent;
    private ChuckIntSyncer m_currentRainIdx, m_currentThunderIdx, m_currentSnowIdx;
    private bool isPlay = false;


    // Start is called before the first frame update
    void Start()
    {
        // InitEdit must run before InitPlay: it uses the band bounds before InitPlay shifts them,
        // and InitPlay only restores them at its end.
        InitEdit();
        InitPlay();
        InitAudio();
    }

    void InitEdit()
    {
        m_clouds = new GameObject[3];
        // The clouds start at the band centres, x = -220, 0 and 220, at y = 200.
        m_clouds[0] = GameObject.Instantiate(the_cloudPrefab, new Vector3(left_rain + (right_rain - left_rain) / 2, top - 50, 0), Quaternion.Euler(0, 90, 0));
        m_clouds[1] = GameObject.Instantiate(the_cloudPrefab, new Vector3(left_thunder + (right_thunder - left_thunder) / 2, top - 50, 0), Quaternion.Euler(0, 90, 0));
        m_clouds[2] = GameObject.Instantiate(the_cloudPrefab, new Vector3(left_snow + (right_snow - left_snow) / 2, top - 50, 0), Quaternion.Euler(0, 90, 0));
        m_clouds[0].transform.localScale = new Vector3(2.5f, 2.5f, 2.5f);
        m_clouds[1].transform.localScale = new Vector3(2.5f, 2.5f, 2.5f);
        m_clouds[2].transform.localScale = new Vector3(2.5f, 2.5f, 2.5f);

        // 200 / 8 = 25 is half a column, so column j is centred at left + 25 * (2j + 1): for rain
        // that gives -295, -245, -195 and -145. Row i sits at y = 150 - 87.5 * i.
        float currentWidth = (right_rain - left_rain)/8;
        for (int i = 0; i < 4; i++)
        {
            for (int j = 0; j < 4; j++)
            {
                for (int k = 0; k < m_rain_pitches.GetLength(1); k++)
                {
                    // Steps are numbered row by row, so step i * 4 + j is row i, column j, which
                    // matches how the arrow keys move currentEdit.
                    m_rain_pitches[i * 4 + j, k] = GameObject.Instantiate(the_rainPitchPrefab[k], new Vector3(left_rain + currentWidth * (2 * j + 1), top - 100 - currentWidth * 3.5f * i, 0), Quaternion.identity);
                    m_rain_pitches[i * 4 + j, k].transform.localScale = new Vector3(2f, 2f, 2f);
                    m_rain_pitches[i * 4 + j, k].SetActive(false);
                }
                // Pitch 0 is shown at first, matching the default of 0 in rainPitch, and it is
                // lifted 10 above the other pitch objects of its step.
                m_rain_pitches[i * 4 + j, 0].SetActive(true);
                m_rain_pitches[i * 4 + j, 0].transform.position = new Vector3(m_rain_pitches[i * 4 + j, 0].transform.position.x, m_rain_pitches[i * 4 + j, 0].transform.position.y + 10, m_rain_pitches[i * 4 + j, 0].transform.position.z);
                // The pitch-1 rain object is turned -20 about y; InitPlay gives the same turn to
                // rain performer 0, which shows pitch 1.
                m_rain_pitches[i * 4 + j, 1].transform.Rotate(0, -20, 0);

                // The flash sits at y offset -85, 15 above the unlifted pitch position of its
                // step.
                m_rain_flash[i * 4 + j] = GameObject.Instantiate(the_flashPrefab, new Vector3(left_rain + currentWidth * (2 * j + 1), top - 85 - currentWidth * 3.5f * i, 0), Quaternion.identity);
                m_rain_flash[i * 4 + j].transform.localScale = new Vector3(20f, 20f, 20f);
                m_rain_flash[i * 4 + j].SetActive(false);
            }
        }

        currentWidth = (right_thunder - left_thunder)/8;
        for (int i = 0; i < 4; i++)
        {
            for (int j = 0; j < 4; j++)
            {
                for (int k = 0; k < m_thunder_pitches.GetLength(1); k++)
                {
                    m_thunder_pitches[i * 4 + j, k] = GameObject.Instantiate(the_thunderPitchPrefab[k], new Vector3(left_thunder + currentWidth * (2 * j + 1), top - 100 - currentWidth * 3.5f * i, 0), Quaternion.identity);
                    m_thunder_pitches[i * 4 + j, k].transform.localScale = new Vector3(2f, 2f, 2f);
                    m_thunder_pitches[i * 4 + j, k].SetActive(false);
                }
                m_thunder_pitches[i * 4 + j, 0].SetActive(true);
                m_thunder_pitches[i * 4 + j, 0].transform.position = new Vector3(m_thunder_pitches[i * 4 + j, 0].transform.position.x, m_thunder_pitches[i * 4 + j, 0].transform.position.y + 10, m_thunder_pitches[i * 4 + j, 0].transform.position.z);

                m_thunder_flash[i * 4 + j] = GameObject.Instantiate(the_flashPrefab, new Vector3(left_thunder + currentWidth * (2 * j + 1), top - 85 - currentWidth * 3.5f * i, 0), Quaternion.identity);
                m_thunder_flash[i * 4 + j].transform.localScale = new Vector3(20f, 20f, 20f);
                m_thunder_flash[i * 4 + j].SetActive(false);
            }
        }

        currentWidth = (right_snow - left_snow)/8;
        for (int i = 0; i < 4; i++)
        {
            for (int j = 0; j < 4; j++)
            {
                for (int k = 0; k < m_snow_pitches.GetLength(1); k++)
                {
                    m_snow_pitches[i * 4 + j, k] = GameObject.Instantiate(the_snowPitchPrefab[k], new Vector3(left_snow + currentWidth * (2 * j + 1), top - 100 - currentWidth * 3.5f * i, 0), Quaternion.identity);
                    m_snow_pitches[i * 4 + j, k].transform.localScale = new Vector3(2f, 2f, 2f);
                    m_snow_pitches[i * 4 + j, k].SetActive(false);
                }
                m_snow_pitches[i * 4 + j, 0].SetActive(true);
                m_snow_pitches[i * 4 + j, 0].transform.position = new Vector3(m_snow_pitches[i * 4 + j, 0].transform.position.x, m_snow_pitches[i * 4 + j, 0].transform.position.y + 10, m_snow_pitches[i * 4 + j, 0].transform.position.z);

                m_snow_flash[i * 4 + j] = GameObject.Instantiate(the_flashPrefab, new Vector3(left_snow + currentWidth * (2 * j + 1), top - 85 - currentWidth * 3.5f * i, 0), Quaternion.identity);
                m_snow_flash[i * 4 + j].transform.localScale = new Vector3(20f, 20f, 20f);
                m_snow_flash[i * 4 + j].SetActive(false);
            }
        }
    }

    void InitPlay()
    {
        // Play layout shifts the outer bands 25 toward the centre; the last line of this method
        // undoes these shifts.
        left_rain = left_rain + 25; right_rain = right_rain + 25; left_snow = left_snow - 25; right_snow = right_snow - 25;
        m_rain = GameObject.Instantiate(the_rainPrefab);
        // With the band shifted to [-295, -95], the centre is -195, and the extra -15 places the
        // rain object at x = -210, y = 90.
        m_rain.transform.position = new Vector3(left_rain + (right_rain - left_rain) / 2 - 15, top - 160, 0);
        m_rain.transform.localScale = new Vector3(2f * 2.75f, 2f * 1.25f, 1f);
        m_rain.name = "rain";
        m_rain.SetActive(false);

        m_thunder = GameObject.Instantiate(the_thunderPrefab);
        m_thunder.transform.position = new Vector3(left_thunder + (right_thunder - left_thunder) / 2, top - 120, 0);
        m_thunder.transform.localScale = new Vector3(2f * 1.75f, 2f * 0.75f, 1f);
        m_thunder.name = "thunder";
        m_thunder.SetActive(false);

        m_snow = GameObject.Instantiate(the_snowPrefab);
        m_snow.transform.position = new Vector3(left_snow + (right_snow - left_snow) / 2 + 10, top - 265, 0);
        m_snow.transform.localScale = new Vector3(2f * 2.75f, 2f * 4f, 1f);
        m_snow.name = "snow";
        m_snow.SetActive(false);

        right_rain -= 30;
        // Four performers over a 170-wide band: 170 / 8 = 21.25 per half slot.
        float currentWidth = (right_rain - left_rain) / (m_rain_perform.Length * 2);
        for (int i = 0; i < m_rain_perform.Length; i++)
        {
            // Prefab i + 1 makes performer i show pitch i + 1, which is why Update closes the
            // umbrella at index pitch - 1.
            m_rain_perform[i] = GameObject.Instantiate(the_rainPitchPrefab[i + 1], new Vector3(left_rain + currentWidth * (2 * i + 1), top - 320, 0), Quaternion.identity);
            m_rain_perform[i].transform.localScale = new Vector3(2.25f*2f, 2.25f * 2, 2.25f * 2);
            // The umbrella and the closed object share one spot 100 above the performer, so
            // toggling them swaps one picture for the other.
            m_rain_umbrella[i] = GameObject.Instantiate(the_umbrellaPrefab, new Vector3(m_rain_perform[i].transform.position.x, m_rain_perform[i].transform.position.y + 100, 0), Quaternion.identity);
            m_rain_umbrella[i].transform.localScale = new Vector3(17.5f * 2, 17.5f * 2, 17.5f * 2);
            m_rain_closed[i] = GameObject.Instantiate(the_closedPrefab, new Vector3(m_rain_perform[i].transform.position.x, m_rain_perform[i].transform.position.y + 100, 0), Quaternion.identity);
            m_rain_closed[i].transform.localScale = new Vector3(17.5f * 2, 17.5f * 2, 17.5f * 2);
            m_rain_perform[i].SetActive(false);
            m_rain_umbrella[i].SetActive(false);
            m_rain_closed[i].SetActive(false);
        }
        // Undoes the -30 above so that the final restore returns right_rain to -120.
        right_rain += 30;
        m_rain_perform[0].transform.Rotate(0, -20, 0);

        // The thunder band narrows to [-60, 60]: 120 / 6 = 20, so the three performers sit at x =
        // -40, 0 and 40.
        left_thunder += 40; right_thunder -= 40;
        currentWidth = (right_thunder - left_thunder) / (m_thunder_perform.Length * 2);
        for (int i = 0; i < m_thunder_perform.Length; i++)
        {
            m_thunder_perform[i] = GameObject.Instantiate(the_thunderPitchPrefab[i + 1], new Vector3(left_thunder + currentWidth * (2 * i + 1), top - 320, 0), Quaternion.identity);
            m_thunder_perform[i].transform.localScale = new Vector3(2.5f * 2, 2.5f * 2, 2.5f * 2);
            m_thunder_umbrella[i] = GameObject.Instantiate(the_umbrellaPrefab, new Vector3(m_thunder_perform[i].transform.position.x, m_thunder_perform[i].transform.position.y + 100, 0), Quaternion.identity);
            m_thunder_umbrella[i].transform.localScale = new Vector3(16.25f * 2, 16.25f * 2, 16.25f * 2);
            m_thunder_closed[i] = GameObject.Instantiate(the_closedPrefab, new Vector3(m_thunder_perform[i].transform.position.x, m_thunder_perform[i].transform.position.y + 100, 0), Quaternion.identity);
            m_thunder_closed[i].transform.localScale = new Vector3(16.25f * 2, 16.25f * 2, 16.25f * 2);
            m_thunder_perform[i].SetActive(false);
            m_thunder_umbrella[i].SetActive(false);
            m_thunder_closed[i].SetActive(false);
        }
        left_thunder -= 40; right_thunder += 40;

        // The shifted snow band becomes [115, 295]: 180 / 8 = 22.5, so the performers sit at x =
        // 137.5, 182.5, 227.5 and 272.5.
        left_snow += 20;
        currentWidth = (right_snow - left_snow) / (m_snow_perform.Length * 2);
        for (int i = 0; i < m_snow_perform.Length; i++)
        {
            m_snow_perform[i] = GameObject.Instantiate(the_snowPitchPrefab[i + 1], new Vector3(left_snow + currentWidth * (2 * i + 1), top - 320, 0), Quaternion.identity);
            m_snow_perform[i].transform.localScale = new Vector3(2f * 2, 2f * 2, 2f * 2);
            m_snow_umbrella[i] = GameObject.Instantiate(the_umbrellaPrefab, new Vector3(m_snow_perform[i].transform.position.x, m_snow_perform[i].transform.position.y + 100, 0), Quaternion.identity);
            m_snow_umbrella[i].transform.localScale = new Vector3(17.5f * 2, 17.5f * 2, 17.5f * 2);
            m_snow_closed[i] = GameObject.Instantiate(the_closedPrefab, new Vector3(m_snow_perform[i].transform.position.x, m_snow_perform[i].transform.position.y + 100, 0), Quaternion.identity);
            m_snow_closed[i].transform.localScale = new Vector3(17.5f * 2, 17.5f * 2, 17.5f * 2);
            m_snow_perform[i].SetActive(false);
            m_snow_umbrella[i].SetActive(false);
            m_snow_closed[i].SetActive(false);
        }
        left_snow -= 20;
        // Returns every bound to its starting value; the play setup in Update applies the same 25
        // shift again and relies on this.
        left_rain = left_rain - 25; right_rain = right_rain - 25; left_snow = left_snow + 25; right_snow = right_snow + 25;
    }

    void InitAudio()
    {
        // Starts the ChucK script that plays the pattern; the syncers below read globals that this
        // script is expected to declare.
        gameObject.GetComponent<ChuckSubInstance>().RunFile("edit.ck", true);
        m_cloudPercent = gameObject.AddComponent<ChuckFloatSyncer>();
        // A single cloudPercent value drives all three clouds, so the three parts move through
        // their steps in step with each other.
        m_cloudPercent.SyncFloat(GetComponent<ChuckSubInstance>(), "cloudPercent");

        m_currentRainIdx = gameObject.AddComponent<ChuckIntSyncer>();
        // The current step index is used directly as an index into rainPitch and the 16-step
        // arrays, so Update relies on it staying within 0..15.
        m_currentRainIdx.SyncInt(GetComponent<ChuckSubInstance>(), "currentRainIdx");

        m_currentThunderIdx = gameObject.AddComponent<ChuckIntSyncer>();
        m_currentThunderIdx.SyncInt(GetComponent<ChuckSubInstance>(), "currentThunderIdx");

        m_currentSnowIdx = gameObject.AddComponent<ChuckIntSyncer>();
        m_currentSnowIdx.SyncInt(GetComponent<ChuckSubInstance>(), "currentSnowIdx");
    }

    void Update()
    {
        // P is checked before E, so if both are pressed in the same frame, play mode wins.
        if (Input.GetKeyDown(KeyCode.P))
        {
            isPlay = true;
        }
        else if (Input.GetKeyDown(KeyCode.E))
        {
            isPlay = false;
        }

        if (isPlay)
        {
            // One-time switch to the play view: clouds grow and move down, the weather objects and
            // performers appear, and the grid is hidden.
            if (isActivate)
            {
                // Same temporary 25-unit inward shift as InitPlay, undone after the clouds are
                // placed.
                left_rain = left_rain + 25; right_rain = right_rain + 25; left_snow = left_snow - 25; right_snow = right_snow - 25;
                // With the temporary shift, the cloud centres are x = -195, 0 and 195, at y = 150.
                m_clouds[0].transform.position = new Vector3(left_rain + (right_rain - left_rain) / 2, top - 100, 0);
                m_clouds[0].transform.localScale = new Vector3(15f, 10f, 10f);
                m_clouds[1].transform.position = new Vector3(left_thunder + (right_thunder - left_thunder) / 2, top - 100, 0);
                m_clouds[1].transform.localScale = new Vector3(15f, 10f, 10f);
                m_clouds[2].transform.position = new Vector3(left_snow + (right_snow - left_snow) / 2, top - 100, 0);
                m_clouds[2].transform.localScale = new Vector3(15f, 10f, 10f);
                left_rain = left_rain - 25; right_rain = right_rain - 25; left_snow = left_snow + 25; right_snow = right_snow + 25;
                
                m_rain.SetActive(true);
                m_thunder.SetActive(true);
                m_snow.SetActive(true);

                // Only the object at the current pitch column can be active, so hiding that one
                // per step clears the whole grid.
                for (int w = 0; w < m_rain_pitches.GetLength(0); w++)
                    m_rain_pitches[w, rainPitch[w]].SetActive(false);
                for (int w = 0; w < m_thunder_pitches.GetLength(0); w++)
                    m_thunder_pitches[w, thunderPitch[w]].SetActive(false);
                for (int w = 0; w < m_snow_pitches.GetLength(0); w++)
                    m_snow_pitches[w, snowPitch[w]].SetActive(false);

                for (int i = 0; i < m_rain_perform.Length; i++)
                {
                    m_rain_perform[i].SetActive(true);
                    m_rain_umbrella[i].SetActive(true);
                }

                for (int i = 0; i < m_thunder_perform.Length; i++)
                {
                    m_thunder_perform[i].SetActive(true);
                    m_thunder_umbrella[i].SetActive(true);
                }

                for (int i = 0; i < m_snow_perform.Length; i++)
                {
                    m_snow_perform[i].SetActive(true);
                    m_snow_umbrella[i].SetActive(true);
                }

                isActivate = false;
            }
            // Each play frame closes the umbrella over the performer whose pitch matches the step
            // ChucK reports as current. For example, pitch 3 at that step closes umbrella 2. Pitch
            // 0 gives -1, which matches no performer, so every umbrella stays open.
            for (int i = 0; i < m_rain_perform.Length; i++)
            {
                if (i == rainPitch[m_currentRainIdx.GetCurrentValue()] - 1)
                {
                    m_rain_umbrella[i].SetActive(false);
                    m_rain_closed[i].SetActive(true);
                }
                else
                {
                    m_rain_umbrella[i].SetActive(true);
                    m_rain_closed[i].SetActive(false);
                }
            }

            for (int i = 0; i < m_thunder_perform.Length; i++)
            {
                if (i == thunderPitch[m_currentThunderIdx.GetCurrentValue()] - 1)
                {
                    m_thunder_umbrella[i].SetActive(false);
                    m_thunder_closed[i].SetActive(true);
                }
                else
                {
                    m_thunder_umbrella[i].SetActive(true);
                    m_thunder_closed[i].SetActive(false);
                }
            }

            for (int i = 0; i < m_snow_perform.Length; i++)
            {
                if (i == snowPitch[m_currentSnowIdx.GetCurrentValue()] - 1)
                {
                    m_snow_umbrella[i].SetActive(false);
                    m_snow_closed[i].SetActive(true);
                }
                else
                {
                    m_snow_umbrella[i].SetActive(true);
                    m_snow_closed[i].SetActive(false);
                }
            }
            // Returning here skips the editing keys and the cloud, scale and flash updates, so the
            // pattern cannot be changed during play.
            return;
        }
        else if (!isPlay && !isActivate)
        {
            // Only the cloud scale is reset here; the tracking loops further down move each cloud
            // back over its grid in this same frame.
            m_clouds[0].transform.localScale = new Vector3(2.5f, 2.5f, 2.5f);
            m_clouds[1].transform.localScale = new Vector3(2.5f, 2.5f, 2.5f);
            m_clouds[2].transform.localScale = new Vector3(2.5f, 2.5f, 2.5f);
            m_rain.SetActive(false);
            m_thunder.SetActive(false);
            m_snow.SetActive(false);

            // Shows the object at each step's current pitch again, which restores the rule of one
            // visible object per step.
            for (int i = 0; i < m_rain_pitches.GetLength(0); i++)
                m_rain_pitches[i, rainPitch[i]].SetActive(true);
            for (int i = 0; i < m_thunder_pitches.GetLength(0); i++)
                m_thunder_pitches[i, thunderPitch[i]].SetActive(true);
            for (int i = 0; i < m_snow_pitches.GetLength(0); i++)
                m_snow_pitches[i, snowPitch[i]].SetActive(true);
            for (int i = 0; i < m_rain_perform.Length; i++)
            {
                m_rain_perform[i].SetActive(false);
                m_rain_umbrella[i].SetActive(false);
                m_rain_closed[i].SetActive(false);
            }

            for (int i = 0; i < m_thunder_perform.Length; i++)
            {
                m_thunder_perform[i].SetActive(false);
                m_thunder_umbrella[i].SetActive(false);
                m_thunder_closed[i].SetActive(false);
            }

            for (int i = 0; i < m_snow_perform.Length; i++)
            {
                m_snow_perform[i].SetActive(false);
                m_snow_umbrella[i].SetActive(false);
                m_snow_closed[i].SetActive(false);
            }

            // Rearms the one-time play setup for the next P press.
            isActivate = true;
        }

        // changing the values if arrow or letter keys are pressed
        if (Input.GetKeyDown("left"))
        {
            // Left wraps within the row: from column 0, step 4 jumps to step 7.
            if ((currentEdit % 4) == 0)
                currentEdit = currentEdit + 3;
            else
                currentEdit -= 1;
        }
        else if (Input.GetKeyDown("right"))
        {
            // Right wraps within the row: step 7 goes back to step 4.
            if ((currentEdit % 4) == 3)
                currentEdit = currentEdit - 3;
            else
                currentEdit += 1;
        }
        else if (Input.GetKeyDown("up"))
        {
            // Up wraps to the bottom row: step 2 becomes -2, then 14.
            currentEdit -= 4;
            if (currentEdit < 0)
                currentEdit += 16;
        }
        else if (Input.GetKeyDown("down"))
        {
            // Down wraps to the top row: step 13 becomes 17, then 1.
            currentEdit += 4;
            if (currentEdit > 15)
                currentEdit -= 16;
        }

        else if (Input.GetKeyDown(KeyCode.A))
        {
            // A lowers the selected step's pitch in the active weather. Because this is part of an
            // else-if chain, at most one arrow, A/D or number key is handled per frame.
            if (currentWeather == RAIN)
            {
                // Hide, clamp, then show keeps exactly one object visible. At a bound, the clamp
                // returns the same value, so the same object is hidden and then shown again.
                m_rain_pitches[currentEdit, rainPitch[currentEdit]].SetActive(false);
                rainPitch[currentEdit] = Math.Clamp(rainPitch[currentEdit] - 1, 0, 4);
                m_rain_pitches[currentEdit, rainPitch[currentEdit]].SetActive(true);
            }
            else if (currentWeather == THUNDER)
            {
                m_thunder_pitches[currentEdit, thunderPitch[currentEdit]].SetActive(false);
                // The upper limit 3 matches the four thunder pitch objects per step.
                thunderPitch[currentEdit] = Math.Clamp(thunderPitch[currentEdit] - 1, 0, 3);
                m_thunder_pitches[currentEdit, thunderPitch[currentEdit]].SetActive(true);
            }
            else
            {
                m_snow_pitches[currentEdit, snowPitch[currentEdit]].SetActive(false);
                snowPitch[currentEdit] = Math.Clamp(snowPitch[currentEdit] - 1, 0, 4);
                m_snow_pitches[currentEdit, snowPitch[currentEdit]].SetActive(true);
            }

            // Sends the changed step to ChucK even when the clamp left the value unchanged.
            Notify();
        }
        else if (Input.GetKeyDown(KeyCode.D))
        {
            // D mirrors A, raising the pitch with the same clamps.
            if (currentWeather == RAIN)
            {
                m_rain_pitches[currentEdit, rainPitch[currentEdit]].SetActive(false);
                rainPitch[currentEdit] = Math.Clamp(rainPitch[currentEdit] + 1, 0, 4);
                m_rain_pitches[currentEdit, rainPitch[currentEdit]].SetActive(true);
            }
            else if (currentWeather == THUNDER)
            {
                m_thunder_pitches[currentEdit, thunderPitch[currentEdit]].SetActive(false);
                thunderPitch[currentEdit] = Math.Clamp(thunderPitch[currentEdit] + 1, 0, 3);
                m_thunder_pitches[currentEdit, thunderPitch[currentEdit]].SetActive(true);
            }
            else
            {
                m_snow_pitches[currentEdit, snowPitch[currentEdit]].SetActive(false);
                snowPitch[currentEdit] = Math.Clamp(snowPitch[currentEdit] + 1, 0, 4); 
                m_snow_pitches[currentEdit, snowPitch[currentEdit]].SetActive(true);
            }

            Notify();
        }
        else if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            // Changing weather moves the selection back to step 0 of that weather's grid.
            currentWeather = RAIN;
            currentEdit = 0;

            Notify();
        }
        else if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            currentWeather = THUNDER;
            currentEdit = 0;

            Notify();
        }
        else if (Input.GetKeyDown(KeyCode.Alpha3))
        {
            currentWeather = SNOW;
            currentEdit = 0;

            Notify();
        }

        // Rescales every visible rain object each frame, enlarging only the selected step while
        // rain is the weather being edited.
        for (int i = 0; i < m_rain_pitches.GetLength(0); i++)
        {
            if (i == currentEdit && currentWeather == RAIN)
            {
                // Pitch 0 objects scale to 3 when selected and 2 otherwise; other rain pitches
                // scale to 3.75 and 2.5.
                if (rainPitch[i] == 0)
                    m_rain_pitches[i, rainPitch[i]].transform.localScale = new Vector3(3f, 3f, 3f);
                else
                    m_rain_pitches[i, rainPitch[i]].transform.localScale = new Vector3(3.75f, 3.75f, 3.75f);
            }
            else
            {
                if (rainPitch[i] == 0)
                    m_rain_pitches[i, rainPitch[i]].transform.localScale = new Vector3(2f, 2f, 2f);
                else
                    m_rain_pitches[i, rainPitch[i]].transform.localScale = new Vector3(2.5f, 2.5f, 2.5f);
            }


            // The cloud slides from the current step's visible object toward the next step's, 60
            // above both. For example, with cloudPercent at 0.25 between steps 0 and 1 (x -295 and
            // -245), the cloud is at x = -282.5.
            if (i == m_currentRainIdx.GetCurrentValue())
            {
                Vector3 start = new Vector3(m_rain_pitches[i, rainPitch[i]].transform.localPosition.x, m_rain_pitches[i, rainPitch[i]].transform.localPosition.y + 60, m_clouds[0].transform.localPosition.z);
                // The next step wraps from 15 back to 0, so the cloud heads toward the first step
                // after the last one.
                Vector3 end = new Vector3(m_rain_pitches[(i + 1) % 16, rainPitch[(i + 1) % 16]].transform.localPosition.x, m_rain_pitches[(i + 1) % 16, rainPitch[(i + 1) % 16]].transform.localPosition.y + 60, m_clouds[0].transform.localPosition.z);
                m_clouds[0].transform.localPosition = start + m_cloudPercent.GetCurrentValue() * (end - start);
            }
        }
        // Only the current step can flash, and only when its pitch is non-zero.
        for(int i = 0; i < m_rain_flash.Length; i++)
        {
            if (i == m_currentRainIdx.GetCurrentValue() && rainPitch[i] != 0)
                m_rain_flash[i].SetActive(true);
            else
                m_rain_flash[i].SetActive(false);
        }

        for (int i = 0; i < m_thunder_pitches.GetLength(0); i++)
        {
            if (i == currentEdit && currentWeather == THUNDER)
            {
                // Thunder uses 3 and 2 for pitch 0, and 4.5 and 3 for other pitches.
                if (thunderPitch[i] == 0)
                    m_thunder_pitches[i, thunderPitch[i]].transform.localScale = new Vector3(3f, 3f, 3f);
                else
                    m_thunder_pitches[i, thunderPitch[i]].transform.localScale = new Vector3(4.5f, 4.5f, 4.5f);
            }
            else
            {
                if (thunderPitch[i] == 0)
                    m_thunder_pitches[i, thunderPitch[i]].transform.localScale = new Vector3(2f, 2f, 2f);
                else
                    m_thunder_pitches[i, thunderPitch[i]].transform.localScale = new Vector3(3f, 3f, 3f);
            }


            if (i == m_currentThunderIdx.GetCurrentValue())
            {
                Vector3 start = new Vector3(m_thunder_pitches[i, thunderPitch[i]].transform.localPosition.x, m_thunder_pitches[i, thunderPitch[i]].transform.localPosition.y + 60, m_clouds[1].transform.localPosition.z);

                Vector3 end = new Vector3(m_thunder_pitches[(i + 1) % 16, thunderPitch[(i + 1) % 16]].transform.localPosition.x, m_thunder_pitches[(i + 1) % 16, thunderPitch[(i + 1) % 16]].transform.localPosition.y + 60, m_clouds[1].transform.localPosition.z);
                m_clouds[1].transform.localPosition = start + m_cloudPercent.GetCurrentValue() * (end - start);
            }
        }
        for (int i = 0; i < m_thunder_flash.Length; i++)
        {
            if (i == m_currentThunderIdx.GetCurrentValue() && thunderPitch[i] != 0)
                m_thunder_flash[i].SetActive(true);
            else
                m_thunder_flash[i].SetActive(false);
        }

        for (int i = 0; i < m_snow_pitches.GetLength(0); i++)
        {
            // Snow uses the same scale for every pitch: 3 when selected, 2 otherwise.
            if (i == currentEdit && currentWeather == SNOW)
            {
                m_snow_pitches[i, snowPitch[i]].transform.localScale = new Vector3(3f, 3f, 3f);
            }
            else
            {
                m_snow_pitches[i, snowPitch[i]].transform.localScale = new Vector3(2f, 2f, 2f);
            }


            // Same cloud motion as for rain, driven by the thunder and snow step indices and the
            // shared cloudPercent.
            if (i == m_currentSnowIdx.GetCurrentValue())
            {
                Vector3 start = new Vector3(m_snow_pitches[i, snowPitch[i]].transform.localPosition.x, m_snow_pitches[i, snowPitch[i]].transform.localPosition.y + 60, m_clouds[2].transform.localPosition.z);

                Vector3 end = new Vector3(m_snow_pitches[(i + 1) % 16, snowPitch[(i + 1) % 16]].transform.localPosition.x, m_snow_pitches[(i + 1) % 16, snowPitch[(i + 1) % 16]].transform.localPosition.y + 60, m_clouds[2].transform.localPosition.z);
                m_clouds[2].transform.localPosition = start + m_cloudPercent.GetCurrentValue() * (end - start);
            }
        }
        // Same flash rule as rain: current step only, and only when its pitch is non-zero.
        for (int i = 0; i < m_snow_flash.Length; i++)
        {
            if (i == m_currentSnowIdx.GetCurrentValue() && snowPitch[i] != 0)
                m_snow_flash[i].SetActive(true);
            else
                m_snow_flash[i].SetActive(false);
        }
    }
    /// <summary>
    /// Sends the selected step's pitch in the active weather, the weather and the step index to
    /// ChucK globals, then broadcasts editHappened.
    /// </summary>
    private void Notify()
    {
        if (currentWeather == RAIN)
        {
            GetComponent<ChuckSubInstance>().SetInt("editPitch", rainPitch[currentEdit]);
        }
        else if (currentWeather == THUNDER)
        {
            GetComponent<ChuckSubInstance>().SetInt("editPitch", thunderPitch[currentEdit]);
        }
        else
        {
            GetComponent<ChuckSubInstance>().SetInt("editPitch", snowPitch[currentEdit]);
        }
        // The ints are set before the event is broadcast, so a ChucK listener woken by
        // editHappened can read the new values.
        GetComponent<ChuckSubInstance>().SetInt("currentWeather", currentWeather);
        GetComponent<ChuckSubInstance>().SetInt("currentEdit", currentEdit);
        GetComponent<ChuckSubInstance>().BroadcastEvent("editHappened");
    }
}
