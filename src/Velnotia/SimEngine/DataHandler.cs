/*
 * Wraps PlayerPrefs with paired getters and setters, each pair reading and writing one key made of
 * the shared prefix and a fixed suffix. Nothing is cached: each getter reads PlayerPrefs anew, so
 * values set through one instance are seen by every other. No setter calls PlayerPrefs.Save.
 */
using UnityEngine;

namespace Velnotia.SimEngine
{
    /// <summary>
    /// Saved values of the legacy RPGSystem, one PlayerPrefs key each; a value never saved reads
    /// as 0.
    /// </summary>
    public class DataHandler
    {
        /// <summary>
        /// Prepended to every key, so points live under velnotia_sim_points; changing it leaves all
        /// values saved under the old keys unread.
        /// </summary>
        private const string prefix = "velnotia_sim_";

        /// <summary>
        /// Holds no state of its own, so creating many instances is harmless.
        /// </summary>
        public DataHandler()
        {
        }

        public int getPlayerPoints()
        {
            return PlayerPrefs.GetInt(prefix + "points", 0);
        }

        public void setPlayerPoints(int value)
        {
            // Overwrites any earlier value with no range check, so a negative number is stored as
            // given.
            PlayerPrefs.SetInt(prefix + "points", value);
        }

        public int getPlayerProgressLevel()
        {
            return PlayerPrefs.GetInt(prefix + "progress_level", 0);
        }

        public void setPlayerProgressLevel(int value)
        {
            PlayerPrefs.SetInt(prefix + "progress_level", value);
        }

        public int getPlayerAttackLevel()
        {
            return PlayerPrefs.GetInt(prefix + "attack_level", 0);
        }

        public void setPlayerAttackLevel(int value)
        {
            PlayerPrefs.SetInt(prefix + "attack_level", value);
        }

        public int getPlayerHealthLevel()
        {
            return PlayerPrefs.GetInt(prefix + "health_level", 0);
        }

        public void setPlayerHealthLevel(int value)
        {
            PlayerPrefs.SetInt(prefix + "health_level", value);
        }

        public int getPlayerSpeedLevel()
        {
            return PlayerPrefs.GetInt(prefix + "speed_level", 0);
        }

        public void setPlayerSpeedLevel(int value)
        {
            PlayerPrefs.SetInt(prefix + "speed_level", value);
        }

        public int getPlayerFamilyMembersLevel()
        {
            return PlayerPrefs.GetInt(prefix + "family_members_level", 0);
        }

        public void setPlayerFamilyMembersLevel(int value)
        {
            PlayerPrefs.SetInt(prefix + "family_members_level", value);
        }

        /// <summary>
        /// The current health has its own key, apart from the health_level key behind
        /// getPlayerHealthLevel.
        /// </summary>
        public int getPlayerHealth()
        {
            return PlayerPrefs.GetInt(prefix + "health", 0);
        }

        public void setPlayerHealth(int value)
        {
            PlayerPrefs.SetInt(prefix + "health", value);
        }

        public int getPlayerDamage()
        {
            return PlayerPrefs.GetInt(prefix + "damage", 0);
        }

        public void setPlayerDamage(int value)
        {
            PlayerPrefs.SetInt(prefix + "damage", value);
        }

        public int getPlayerXP()
        {
            return PlayerPrefs.GetInt(prefix + "xp", 0);
        }

        public void setPlayerXP(int value)
        {
            PlayerPrefs.SetInt(prefix + "xp", value);
        }

        /// <summary>
        /// From here the values are floats, stored with GetFloat and SetFloat, so a fractional
        /// speed such as 2.5 keeps its fraction.
        /// </summary>
        public float getPlayerWalkSpeed()
        {
            return PlayerPrefs.GetFloat(prefix + "walk_speed", 0f);
        }

        public void setPlayerWalkSpeed(float value)
        {
            PlayerPrefs.SetFloat(prefix + "walk_speed", value);
        }

        public float getPlayerRunSpeed()
        {
            return PlayerPrefs.GetFloat(prefix + "run_speed", 0f);
        }

        /// <summary>
        /// Saved apart from the walk speed; nothing here keeps the run speed above it.
        /// </summary>
        public void setPlayerRunSpeed(float value)
        {
            PlayerPrefs.SetFloat(prefix + "run_speed", value);
        }

        public float getPlayerJumpDistance()
        {
            return PlayerPrefs.GetFloat(prefix + "jump_distance", 0f);
        }

        /// <summary>
        /// No clamping: storing 0 here cannot be told apart from never having saved the value.
        /// </summary>
        public void setPlayerJumpDistance(float value)
        {
            PlayerPrefs.SetFloat(prefix + "jump_distance", value);
        }
    }
}
