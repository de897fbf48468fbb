/*
 * Times laps and sections for one target. FixedUpdate runs a 3-2-1-GO countdown through
 * CurrentSettings.broadcast, then casts a ray downward from the car against the section collider
 * it expects next, and OnGUI draws the current and best times. Sections must be crossed in array
 * order because only the collider at currentSection is tested, and element 0 is the start/finish
 * line. Best times live only in this object, and 0 means no time yet.
 */
using UnityEngine;

using Boo.Lang.Runtime;
using UnityScript.Lang;

// A generic timetrial mode. Should have no specificity relating to any particular track as it all
// relies on section colliders being setup in the level itself.
[System.Serializable]
public class TimeTrialMode : RaceMode
{
    public GameObject[] sections;
    /// <summary>
    /// Index of the next section to reach; it wraps to 0 after the last one.
    /// </summary>
    int currentSection;

    double sinceStartSection;
    double sinceStartLap;

    bool hasStarted;

    public GUIStyle mainFont;
    public GUIStyle mainFontShadow;
    public GUIStyle bestFont;
    public GUIStyle bestFontShadow;
    public GUIStyle betterFont;
    public GUIStyle worseFont;

    double bestLap;
    /// <summary>
    /// Best time per section index, padded with zeros on the first FixedUpdate that has a target.
    /// </summary>
    Array bestSection = new Array();

    /// <summary>
    /// Sets the vehicle's brakeModifier to 1 before base init; FixedUpdate switches it to -1 at GO.
    /// </summary>
    public override void init(GameObject newTarget)
    {
        ((VehicleParent)newTarget.GetComponent(typeof(VehicleParent))).brakeModifier = 1;

        base.init(newTarget);
    }

    double countdownStart;

    bool hasCounted;

    public override void FixedUpdate()
    {
        if (target)
        {
            // send starts as "3", so the first tick and the whole first second show 3.
            string send = "3";
            if (!hasCounted)
            {
                hasCounted = true;
                countdownStart = Time.time;
            }
            else
            {
                // For example, the label reads 1 at 2.5 s and GO at 3.2 s, and it is empty from 4
                // s on; brakeModifier is set to -1 on every tick during the GO second.
                double time = Time.time - countdownStart;

                if (time >= 1 && time < 2) send = "2";
                else if (time >= 2 && time < 3) send = "1";
                else if (time >= 3 && time < 4)
                {
                    send = "GO";
                    
                    ((VehicleParent)target.GetComponent(typeof(VehicleParent))).brakeModifier = -1;
                }
                else if (time >= 4) send = string.Empty;
            }
            CurrentSettings.broadcast = send;

            Collider sectionCollider = sections[currentSection].collider;

            Ray ray = new Ray(target.transform.position, Vector3.down);
            RaycastHit hit = default(RaycastHit);

            // Padding runs once, because afterwards the length equals sections.Length.
            if (bestSection.length < sections.Length)
            {
                foreach (GameObject section in sections)
                {
                    bestSection.Add(0);
                }
            }

            // The ray reaches 10 units down, and a hit means the car is over the expected section.
            if (sectionCollider.Raycast(ray, out hit, 10))
            {
                if (hasStarted)
                {
                    // Reaching section 0 again closes a lap; the first completed lap always sets
                    // bestLap because 0 means unset.
                    if (currentSection == 0)
                    {
                        double timeSince = Time.time - sinceStartLap;

                        if (bestLap == 0 || bestLap > timeSince) bestLap = timeSince;
                        
                        sinceStartLap = Time.time;
                    }

                    // The time since the previous section hit is stored under the index being
                    // reached, so each slot holds the leg that ends at that section.
                    double thisSection = Time.time - sinceStartSection;
                    double aBestSection = RuntimeServices.UnboxDouble(bestSection[currentSection]);

                    if (aBestSection == 0 || aBestSection > thisSection) bestSection[currentSection] = thisSection;

                    sinceStartSection = Time.time;
                }
                else if (currentSection == 0) // Start/finish
                {
                    hasStarted = true;
                    sinceStartLap = Time.time;
                    sinceStartSection = Time.time;
                }

                // With 3 sections the index runs 0, 1, 2, 0.
                currentSection +=1;

                if (currentSection > sections.Length - 1)
                {
                    currentSection = 0;
                }
            }
        }
    }

    public override void OnGUI()
    {
        if (hasStarted)
        {
            // The section time is compared with the best for the section now being driven towards;
            // an equal time or no best keeps mainFont.
            double timeSince = Time.time - sinceStartSection;
            double lapSince = Time.time - sinceStartLap;

            GUIStyle lapStyle = mainFont;

            double aBestSection = RuntimeServices.UnboxDouble(bestSection[currentSection]);

            if (aBestSection != 0)
            {
                if (timeSince > aBestSection) lapStyle = worseFont;
                else if (timeSince < aBestSection) lapStyle = betterFont;
            }

            // Each label is drawn twice in the same rect, shadow style first, so the coloured text
            // lies on top.
            GUI.Label(new Rect(0, 168, 128, 128), "Section:" + timeSince.ToString("00.0"), mainFontShadow);
            GUI.Label(new Rect(0, 168, 128, 128), "Section:" + timeSince.ToString("00.0"), lapStyle);


            // lapStyle is reused here, so with no best lap the lap line keeps the section line's
            // colour.
            if (bestLap != 0)
            {
                if (lapSince > bestLap) lapStyle = worseFont;
                else if (lapSince < bestLap) lapStyle = betterFont;
                else lapStyle = mainFont;
            }

            GUI.Label(new Rect(0, 99, 128, 128), "Lap:" + lapSince.ToString("00.0"), mainFontShadow);
            GUI.Label(new Rect(0, 99, 128, 128), "Lap:" + lapSince.ToString("00.0"), lapStyle);

            if (aBestSection != 0)
            {
                GUI.Label(new Rect(64, 216, 128, 128), "Best:" + aBestSection.ToString("00.0"), bestFontShadow);
                GUI.Label(new Rect(64, 216, 128, 128), "Best:" + aBestSection.ToString("00.0"), bestFont);
            }


            if (bestLap != 0)
            {
                GUI.Label(new Rect(64, 147, 128, 128), "Best:" + bestLap.ToString("00.0"), bestFontShadow);
                GUI.Label(new Rect(64, 147, 128, 128), "Best:" + bestLap.ToString("00.0"), bestFont);
            }
        }
    }
}
