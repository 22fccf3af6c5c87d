/*
 * An asset holding volume, camera sensitivity and aim-assist strength settings.
 * CameraController_01 copies the sensitivity and assist values into PlayerSaveData at start.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObject/ControlParameterDatabase")]
public class ControlParameterDatabase : ScriptableObject
{
        [SerializeField]
        public float volume_BGM = 1;
        [SerializeField]
        public float volume_SE = 1;
        [SerializeField, Range(1.0f, 8.0f)]
        public float sensitivity_vertical = 1;
        [SerializeField, Range(1.0f, 8.0f)]
        public float sensitivity_horizontal = 3;
        [SerializeField, Range(0.0f, 0.9f)]
        public float strength_assist = 0.5f;

    /// <summary>
    /// The five defaults follow the field order and field initial values above: 1, 1, 1, 3, 0.5.
    /// </summary>
    public float[] value_default = new float[5] {1, 1, 1, 3, 0.5f};
}
