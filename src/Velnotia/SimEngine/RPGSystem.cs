/*
 * Tracks player progression: upgrade levels, stats, points and XP, mirrored in DataHandler
 * storage. The constructor that takes xpFunc loads every value from DataHandler and gets the
 * current level's XP requirement from that function. Each add method changes one field and writes
 * it back at once. incXp adds XP and moves up at most one level per call, raising levelUpEvent.
 * The parameterless constructor leaves dataHandler and xpPerLevelFunc unset, so load, the add
 * methods and incXp need the other constructor.
 */
using UnityEngine;

namespace Velnotia.SimEngine
{
    public class RPGSystem
    {
        public delegate void LevelUpCallback(int level);

        /// <summary>
        /// Maps a level to a value. For XP, incLevel treats a return of 0 as meaning no further
        /// level exists.
        /// </summary>
        public delegate float DataPerLevel(int level);

        private int points = 0;
        private int progressLevel = 0;
        private int attackLevel = 0;
        private int healthLevel = 0;
        private int speedLevel = 0;
        private int familyMembersLevel = 0;


        private int maxHealth = 0;
        private int damage = 0;
        private float walkSpeed = 0.0f;
        private float runSpeed = 0.0f;
        private float jumpDistance = 0.0f;

        private int currentXp;
        /// <summary>
        /// XP needed to complete the current level, from xpPerLevelFunc(progressLevel).
        /// </summary>
        private float maxXP;

        private bool refundLifeAfterLevelUp = true;


        DataHandler dataHandler;
        DataPerLevel xpPerLevelFunc;
        DataPerLevel currentLevelHealth;

        public event LevelUpCallback levelUpEvent;

        public RPGSystem()
        {
        }

        public RPGSystem(DataPerLevel xpFunc)
        {
            xpPerLevelFunc = xpFunc;

            dataHandler = new DataHandler();
            load();
        }

        public int CurrentLevel
        {
            get { return progressLevel; }
        }


        public void load()
        {
            points = dataHandler.getPlayerPoints();
            progressLevel = dataHandler.getPlayerProgressLevel();
            attackLevel = dataHandler.getPlayerAttackLevel();
            healthLevel = dataHandler.getPlayerHealthLevel();
            speedLevel = dataHandler.getPlayerSpeedLevel();
            familyMembersLevel = dataHandler.getPlayerFamilyMembersLevel();

            maxHealth = dataHandler.getPlayerHealth();
            damage = dataHandler.getPlayerDamage();
            currentXp = dataHandler.getPlayerXP();
            walkSpeed = dataHandler.getPlayerWalkSpeed();
            runSpeed = dataHandler.getPlayerRunSpeed();
            jumpDistance = dataHandler.getPlayerJumpDistance();

            // Must run after progressLevel is loaded, because the requirement depends on it.
            maxXP = xpPerLevelFunc(progressLevel);
        }

        public void print()
        {
            Debug.Log("SimEngine: RPG System (Level: " + progressLevel + ", xp: " + currentXp + ", max xp: " + maxXP + ")");
        }

        public void addPoints(int amount)
        {
            points += amount;
            dataHandler.setPlayerPoints(points);
        }

        public void addAttackLevel(int amount)
        {
            attackLevel += amount;
            dataHandler.setPlayerAttackLevel(attackLevel);
        }

        public void addHealthLevel(int amount)
        {
            healthLevel += amount;
            dataHandler.setPlayerHealthLevel(healthLevel);
        }

        public void addSpeedLevel(int amount)
        {
            speedLevel += amount;
            dataHandler.setPlayerSpeedLevel(speedLevel);
        }

        public void addFamilyMember()
        {
            // Caps the level at 3: from 2 it rises to 3, and from 3 nothing changes or is saved.
            if (familyMembersLevel + 1 < 4)
            {
                familyMembersLevel += 1;
                dataHandler.setPlayerFamilyMembersLevel(familyMembersLevel);
            }
        }

        public void addMaxHealth(int amountDelta)
        {
            maxHealth += amountDelta;
            dataHandler.setPlayerHealth(maxHealth);
        }

        public void addDamage(int amount)
        {
            damage += amount;
            dataHandler.setPlayerDamage(damage);
        }

        public void addWalkSpeed(float amount)
        {
            walkSpeed += amount;
            dataHandler.setPlayerWalkSpeed(walkSpeed);
        }

        public void addRunSpeed(float amount)
        {
            runSpeed += amount;
            dataHandler.setPlayerRunSpeed(runSpeed);
        }

        public void addProgressLevel(int amount)
        {
            progressLevel += amount;
            dataHandler.setPlayerProgressLevel(progressLevel);
        }

        public void addJumpDistance(float amount)
        {
            jumpDistance += amount;
            dataHandler.setPlayerJumpDistance(jumpDistance);
        }

        public int getAttack()
        {
            return damage;
        }


        /// <summary>
        /// If the next level has a non-zero requirement, it advances one level and carries the
        /// overflow: with maxXP 100 and currentXp 130, the level goes up and currentXp becomes 30.
        /// At the last level, currentXp is clamped to maxXP instead. If the leftover still exceeds
        /// the new maxXP, it waits for the next incXp.
        /// </summary>
        void incLevel()
        {
            // Check if have more levels
            var newLevelMaxXp = xpPerLevelFunc(progressLevel + 1);

            if (newLevelMaxXp != 0)
            {
                addProgressLevel(1);
                currentXp -= (int) maxXP;
                maxXP = newLevelMaxXp;

                if (levelUpEvent != null)
                {
                    levelUpEvent(progressLevel);
                }
            }
            else
            {
                currentXp = (int) maxXP;
            }
        }

        public float getXpLevel()
        {
            // Float division gives the fraction of the level done, for example 30 / 200 = 0.15; if
            // maxXP is 0, the result is infinite or NaN.
            return currentXp / maxXP;
        }

        public void incXp(float value)
        {
            if (value < 0)
            {
                Debug.LogError("XP amount must be a positive number");
                return;
            }

            // The int cast drops the fraction, so 2.9 adds 2.
            currentXp += (int) value;

            if (currentXp >= maxXP)
            {
                incLevel();
            }

            // XP is saved after any level-up, so the stored value is the carried-over amount.
            dataHandler.setPlayerXP(currentXp);
        }
    }
}
