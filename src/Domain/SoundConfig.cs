/*
 * Asset holding a public, inspector-editable list of Sound entries.
 */
using System.Collections.Generic;
using Model;
using UnityEngine;

namespace Domain
{
    [CreateAssetMenu(fileName = "SoundConfig", menuName = "Game/Sound Config")]
    public class SoundConfig : ScriptableObject
    {
        public List<Sound> Config;
    }
}
