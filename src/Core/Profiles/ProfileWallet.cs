/*
 * Per-profile currencies and rewards held as plain counters with unchecked setters, so callers
 * must keep values in range; nothing here stops a negative total.
 */
using System;
using UnityEngine;

namespace FarmFrenzy.Core.Profiles
{
    [Serializable]
    public class ProfileWallet
    {
        [SerializeField] private int _stars;
        [SerializeField] private int _purpleStars;
        [SerializeField] private int _diamonds;
        [SerializeField] private int _coins;
        [SerializeField] private int _vegetables;
        [SerializeField] private int[] _uncollectedCoins;

        public int Stars
        {
            get => _stars;
            set => _stars = value;
        }

        public int PurpleStars
        {
            get => _purpleStars;
            set => _purpleStars = value;
        }

        public int Diamonds
        {
            get => _diamonds;
            set => _diamonds = value;
        }

        public int Coins
        {
            get => _coins;
            set => _coins = value;
        }

        public int Vegetables
        {
            get => _vegetables;
            set => _vegetables = value;
        }

        /// <summary>
        /// The setter replaces the whole array, while the getter hands out the stored array itself,
        /// so writing an element through it changes the profile directly.
        /// </summary>
        public int[] UncollectedCoins
        {
            get => _uncollectedCoins;
            set => _uncollectedCoins = value;
        }
    }
}
