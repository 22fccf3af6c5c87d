/*
 * Subclasses call PrepareJCInput to pick the left and right Joy-Cons from the manager's list, then
 * ShakeMGR to set isShake from one controller's acceleration.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;


public class JoyconInput : MonoBehaviour
{
    protected List<Joycon> m_joycons;
    protected Joycon m_joyconL, m_joyconR;
    protected float[] stick;
    protected Joycon.Button? m_pressedButtonL, m_pressedButtonR;
    protected Vector3 stickDir;
    protected bool isShake = true;

    protected void PrepareJCInput(){
        m_joycons=SingletonMonoBehaviour<JoyconManager>.Instance.j;
        if(m_joycons==null || m_joycons.Count<=0)return;
		// Find yields null when no controller matches.
		m_joyconL = m_joycons.Find(c => c.isLeft==true);
        m_joyconR = m_joycons.Find(c => c.isLeft==false);
    }

    protected void ShakeMGR(bool isLeft){
        Vector3 tmpAcl = isLeft?m_joyconL.GetAccel():m_joyconR.GetAccel();
        // Needs that side's Joy-Con found first; magnitude 2.5 sets true, exactly 2 sets false.
        isShake = (tmpAcl.magnitude>2f)?true:false;
    }

}
