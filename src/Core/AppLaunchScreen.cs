/*
 * Drives the launch screen shown while the game loads. It plays the intro, shows a random fun fact
 * and lets the player step through the facts. It raises NextClicked only after loading has been
 * reported complete. A fact change is split between this class and the fun-fact Animator's event
 * listener: NextFunFact picks the next index and starts the "Switch" animation, ChangeFunFact
 * applies the text and image when the animation signals it, and CanSwitchFunFact re-enables
 * switching.
 */
using System;
using System.Collections;
using Modules.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace Core
{
    public class AppLaunchScreen : MonoBehaviour
    {
        [SerializeField] private GameObject loadingLabel;
        [SerializeField] private GameObject desktopContinueLabel;
        [SerializeField] private GameObject mobileContinueLabel;

        [SerializeField] private TextMeshProUGUI funFactTitle;
        [SerializeField] private TextMeshProUGUI funFactDescription;
        [SerializeField] private RawImage funFactImage;
        [SerializeField] private Animator funFactsAnimator;

        [SerializeField] private FunFact[] funFacts;
        /// <summary>
        /// Index of the fact shown or about to be shown; ChangeFunFact reads it when the animation
        /// asks for the swap.
        /// </summary>
        private int funfactIndex = 0;

        private Animator animator;

        /// <summary>
        /// Cleared while a switch animation runs, so further NextFunFact calls are ignored until
        /// the animator reports it can switch again.
        /// </summary>
        private bool funFactReady = true;

        private bool loadingCompleted;

        public event Action NextClicked;

        private float loadingBeginAt;

        private void Awake()
        {
            loadingBeginAt = Time.realtimeSinceStartup;
            
            animator = GetComponent<Animator>();

            loadingLabel.SetActive(true);

            desktopContinueLabel.SetActive(false);
            mobileContinueLabel.SetActive(false);

            funFactsAnimator.GetComponent<FunFactEventListener>().OnCanSwitchFunFact += CanSwitchFunFact;
            funFactsAnimator.GetComponent<FunFactEventListener>().OnChangeFunFact += ChangeFunFact;

            animator.SetTrigger("Intro");

            UpdateFunFact(RandomFunFact());
        }

        public void LoadingComplete()
        {
            loadingCompleted = true;
        }

        private void Update()
        {
            // Once five real-time seconds have passed since Awake, Next is called every frame. It
            // raises NextClicked only after LoadingComplete, so the screen advances on its own as
            // soon as both conditions hold.
            if (Time.realtimeSinceStartup - loadingBeginAt > 5f)
            {
                Next();
            }
        }
        
        private FunFact RandomFunFact()
        {
            funfactIndex = Random.Range(0, funFacts.Length);
            return funFacts[funfactIndex];
        }

        public void NextFunFact()
        {
            if (!this.funFactReady) return;

            // Wraps around: with 4 facts, index 3 becomes (3 + 1) % 4 = 0.
            this.funfactIndex = (this.funfactIndex + 1) % this.funFacts.Length;
            this.funFactsAnimator.SetTrigger("Switch");
            funFactReady = false;
        }

        private void UpdateFunFact(FunFact funFact)
        {
            funFactTitle.text = funFact.Title;
            funFactDescription.text = funFact.Fact;
            funFactImage.texture = funFact.Image;
        }

        public void Next()
        {
            if (loadingCompleted)
            {
                NextClicked?.Invoke();
            }
        }

        public IEnumerator CloseScreen()
        {
            animator.SetTrigger("Outro");

            foreach (var step in new WaitForAnimatorState(animator, "Done"))
            {
                // Unity's null check is true once the Animator is destroyed; the coroutine then
                // stops without deactivating the object.
                if (animator == null) yield break;
                yield return step;
            }

            gameObject.SetActive(false);
        }

        private void CanSwitchFunFact()
        {
            funFactReady = true;
        }

        private void ChangeFunFact()
        {
            this.UpdateFunFact(this.funFacts[funfactIndex]);
        }
    }
}
