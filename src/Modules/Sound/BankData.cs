/*
 * Serializable data that maps ids to sound data for the Unity inspector. A SoundDatabase asset
 * holds BankEntry pairs of SoundBankId and SoundBank. Each SoundBank holds SoundEntry pairs of
 * SoundId and SoundItem. SoundArguments carries the settings for one playback together with the
 * SoundItem to play. The assets expose their arrays and pairs only through read-only getters.
 */
using System;
using Core.DataTypes.Id;
using UnityEngine;

namespace Modules.Sound
{
    [Serializable]
    public class SoundArguments
    {
        #region Public fields

        public float delayBeforeActivation;
        public Vector3 positionOffset = Vector3.zero;
        /// <summary>
        /// Duration and both fade times default to -1 and pitch defaults to 1, so an unset time can
        /// be told apart from an explicit zero.
        /// </summary>
        public float duration = -1;
        public float fadeDuration = -1;
        public float fadeOutDuration = -1;
        public float pitch = 1;

        /// <summary>
        /// Data of the sound to play.
        /// This variable must not be void.
        /// </summary>
        [HideInInspector]
        public SoundItem data = null;

        #endregion
    }

    [Serializable]
    [CreateAssetMenu(fileName = "SoundBank", menuName = "Sound/Sound Bank")]
    public class SoundBank : ScriptableObject
    {
        [SerializeField]
        private SoundEntry[] sounds;
        /// <summary>
        /// Returns the serialized array itself, so a caller that edits an element changes the
        /// asset's data.
        /// </summary>
        public SoundEntry[] Sounds => sounds;
    }

    [Serializable]
    public class SoundEntry
    {
        [SerializeField]
        private SoundId id;
        [SerializeField]
        private SoundItem soundItem;

        public SoundId Id => id;
        public SoundItem SoundItem => soundItem;
    }

    [CreateAssetMenu(fileName = "SoundDatabase")]
    public class SoundDatabase : ScriptableObject
    {
        [SerializeField]
        private BankEntry[] banks;
        public BankEntry[] Banks => banks;
    }

    [Serializable]
    public class BankEntry
    {
        [SerializeField]
        private SoundBankId id;
        [SerializeField]
        private SoundBank soundBank;

        public SoundBankId Id => id;
        public SoundBank SoundBank => soundBank;
    }

}
