using System;
using UnityEngine;

namespace Velnotia.SimEngine
{
    /// <summary>
    /// Health of a creature: damage, healing, restore and resurrection, with change and death
    /// notifications. Max health comes from Stats.maxHealth.
    /// </summary>
    public class LiveSystem : MonoBehaviour
    {
        public Action onHealthChanged;
        public Action onDied;

        private Stats _stats;
        private int _currentHealth;
        private bool _isDead;

        public int CurrentHealth
        {
            get { return _currentHealth; }
        }

        public int MaxHealth
        {
            get { return GetMaxHealth(); }
        }

        private void Awake()
        {
            _currentHealth = GetMaxHealth();
        }

        public virtual int GetMaxHealth()
        {
            if (_stats == null)
            {
                _stats = GetComponent<Stats>();
            }

            return _stats.maxHealth;
        }

        public bool isDead()
        {
            return _isDead;
        }

        public void takeDamage(int damage)
        {
            if (_isDead)
            {
                return;
            }

            _currentHealth -= damage;
            if (_currentHealth <= 0)
            {
                _currentHealth = 0;
                _isDead = true;
            }

            HealthChanged();

            if (_isDead && onDied != null)
            {
                onDied();
            }
        }

        public void incHealth(int amount)
        {
            if (_isDead)
            {
                return;
            }

            _currentHealth = Mathf.Min(_currentHealth + amount, GetMaxHealth());
            HealthChanged();
        }

        public void RestoreHealth()
        {
            if (_isDead)
            {
                return;
            }

            _currentHealth = GetMaxHealth();
            HealthChanged();
        }

        /// <summary>
        /// Brings the creature back: with full health, or on a plain restart with at least half of
        /// it.
        /// </summary>
        public void Resurrect(bool fullHp)
        {
            _isDead = false;
            _currentHealth = fullHp ? GetMaxHealth() : Mathf.Max(_currentHealth, GetMaxHealth() / 2);
            HealthChanged();
        }

        /// <summary>
        /// Current health as a part of max health, 0..1.
        /// </summary>
        public float getHealthLevel()
        {
            return _currentHealth / (float) GetMaxHealth();
        }

        public bool FullHealth()
        {
            return _currentHealth >= GetMaxHealth();
        }

        private void HealthChanged()
        {
            if (onHealthChanged != null)
            {
                onHealthChanged();
            }
        }
    }
}
