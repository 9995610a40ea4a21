/*
 * Shop window that publishes itself in Instance on Awake and enables its scroll view Animator
 * before running the base Open.
 */
using UnityEngine;

namespace Velnotia
{
    public class ShopUIController : AbstractUIConroller
    {
        public static ShopUIController Instance;

        public Animator ScrollViewAnimator;

        private void Awake()
        {
            Instance = this;
        }

        public override void Open()
        {

            ScrollViewAnimator.enabled=true;
            base.Open();
        }

    }
}
