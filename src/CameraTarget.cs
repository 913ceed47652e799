/*
 * Every frame after all Update calls, and also in edit mode, turns this object to face
 * m_TargetOffset.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CameraTarget : MonoBehaviour
{
    public Transform m_TargetOffset;

   	void LateUpdate(){
   		transform.LookAt(m_TargetOffset);
   	}
}
