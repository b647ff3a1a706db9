/*
 * Character view that adds collect and die actions, each with an event.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using TileGame.Views;

namespace TileGame.Views
{
    public interface IEnemy : ICharacter
    {
        void Collect();
        event EventHandler collectedEvent;
        void Die();
        event EventHandler diedEvent;
    }
}
