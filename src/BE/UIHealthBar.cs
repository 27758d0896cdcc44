/*
 * Keeps screen-space health bars attached to world objects. AddHealthBar spawns a bar from the
 * object pool under healthRoot and records its target and offset in a DepthUI. SortHealthBar, when
 * called, moves every bar to its target's screen position and reorders siblings so farther bars
 * draw beneath nearer ones. Other code reaches UIInGame through the static instance set in Awake.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace BE
{
    public class UIHealthBar : MonoBehaviour
    {
        public Text Text;
        public Slider Health;
        public Slider Shield;
    };
	
    /// <summary>
    /// Links a bar's UI transform to its world target; depth holds the negative distance from the
    /// camera, refreshed by SortHealthBar.
    /// </summary>
    public class DepthUI
    {
        public Transform trObject;
        public Vector3 vOffset;
        public Transform trUI;
        public float depth;
    };
	
    public class UIInGame : MonoBehaviour
    {
        public static UIInGame instance;

        List<DepthUI> healthBars = new List<DepthUI> ();
        public Transform healthRoot;
	
        void Awake()
        {
            instance = this;
        }

        // Use this for initialization
        void Start ()
        {
	
        }
	
        // Update is called once per frame
        void Update ()
        {
	
        }
	
        public void SortHealthBar()
        {
            for (int i = 0; i < healthBars.Count; ++i) {
                if( healthBars[i] != null ) {
                    Vector3 worldPos = healthBars[i].trObject.position + healthBars[i].vOffset;
                    Vector3 screenPos = Camera.main.WorldToScreenPoint (worldPos);
                    screenPos.z = 0;
                    healthBars[i].trUI.position = screenPos;

                    // Depth is the negated distance from the camera to the bar's anchor point, not
                    // to the target itself.
                    Vector3 vLen = ( worldPos - Camera.main.transform.position );
                    float len = vLen.magnitude;
                    healthBars[i].depth = -len;
                }
            }
		
            // Sorting ascending on negative distance puts the farthest bar first: distances 10 and
            // 4 give depths -10 and -4, so the bar at 10 gets sibling index 0 and the nearer one
            // draws on top.
            healthBars.Sort (delegate(DepthUI x, DepthUI y) {
                return x.depth.CompareTo (y.depth);
            });
		
            for (int i = 0; i < healthBars.Count; ++i) {
                healthBars[i].trUI.SetSiblingIndex (i);
            }
        }
	
        public UIHealthBar AddHealthBar(GameObject prefab, Transform trObject, Vector3 vOffset)
        {
			DepthUI ui = new DepthUI();
            ui.trObject = trObject;
            ui.vOffset = vOffset;
            // Spawned far off at 1000 on each axis until SortHealthBar moves it onto its target.
            ui.trUI = BE.BEObjectPool.Spawn( prefab, healthRoot, new Vector3( 1000, 1000, 1000 ), Quaternion.identity).transform;
            ui.depth = 0;
            healthBars.Add( ui );

            ui.trUI.localScale = new Vector3(1, 1, 1);

            UIHealthBar comp = ui.trUI.gameObject.GetComponent<UIHealthBar>();

            return comp;
        }

        public void RemoveHealthBar( DepthUI ui )
        {
            // The entry must be in the list: a missing one gives FindIndex -1, and RemoveAt throws
            // on that.
            healthBars.RemoveAt( healthBars.FindIndex( delegate( DepthUI x ) { return x == ui; } ) );
        }
    };
}
