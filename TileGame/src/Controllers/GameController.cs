using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using TileGame.Helper;
using TileGame.Models;
using TileGame.Views;
using System.Windows.Media;
using System.Xml.Serialization;
using trashGame.ScoreService;
namespace TileGame.Controllers
{
    /// <summary>
    /// Singleton that drives the whole game loop: level setup, the per-frame update, lives, chests
    /// and the end-of-game score table.
    /// </summary>
    public class GameController
    {
        #region Fields

        private EndScreen endScreen;
        private GameClass data = new GameClass();
        private ScoreClass scorecl;

        private int _lives;
        private int _score;
        private int _currentLevel;
        private int _maxLevel;
        private int _numFlags = 3;

        private int _chests;
        private int _collectedChests;

        private TimeSpan _levelTime;

        private HeroClass _hero;
        private List<BestPrase> _characters = new List<BestPrase>();
        private List<SpecialLadder> _exitLadder = new List<SpecialLadder>();
        private List<EffectModel> _brokenTiles = new List<EffectModel>();

        private TileHelper _tileHelper;

        private Page mainPage;

        private Canvas backGround;

        private DateTime _lastTick;

        #endregion

        /// <summary>
        /// Incia las variables e inicia el primer nivel
        /// </summary>
        internal void Initialize(Page page)
        {
            // A fresh hero is built on every call, because the restart button calls this method
            // again after game over.
            Runner r = new Runner();
            r.Height = 24;
            r.Width = 15;
            _hero = new HeroClass(r);
            // Scoring starts at one, so the first chest brings the score to 2.
            _score = 1;

            _lives = 3;
            _currentLevel = 1;

            this.mainPage = page;
            // The score label stays empty until the first chest, after a restart as at the first start.
            mainPage.txtScore.Text = string.Empty;
            KeyHelper.Instance.TargetElement = mainPage;
            _tileHelper = TileHelper.Instance;

            // The score table is only requested here and arrives later; until this call completes,
            // EndGame reads the table already held in data (empty at first).
            readerServicePortTypeClient client = new readerServicePortTypeClient();
            client.ReadDataCompleted += new EventHandler<ReadDataCompletedEventArgs>(client_ReadDataCompleted);
            client.ReadDataAsync("../Store/SilverRunner.xml");               

            page.btnNullTimer.MouseLeftButtonUp -= new System.Windows.Input.MouseButtonEventHandler(btnNullTimer_MouseLeftButtonUp);
            page.btnNullTimer.MouseLeftButtonUp += new System.Windows.Input.MouseButtonEventHandler(btnNullTimer_MouseLeftButtonUp);

            StartLevel(_currentLevel);
        }

        /// <summary>
        /// cuando se descarga el archivo, lo deserealiza en la variable data
        /// </summary>
        private void client_ReadDataCompleted(object sender, ReadDataCompletedEventArgs e)
        {
            // A failed or empty reply leaves data unchanged, so any table already loaded stays in place.
            string result = e.Error == null ? e.Result : null;            
            if (string.IsNullOrEmpty(result))
            { 
                return; 
            }
            StringReader StrReader =new StringReader(result);
            XmlSerializer serializer = new XmlSerializer(typeof(GameClass));
            data = (GameClass)serializer.Deserialize(StrReader);
        }      

        private void btnNullTimer_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            HeroDied();
        }

        /// <summary>
        /// Carga el area de juego y los personajes, en función del nivel actual
        /// </summary>        
        private void StartLevel(int levelnum)
        {
            _collectedChests = 0;

            _hero.View.TurnRight();
            _hero.View.Stop();
            _hero.ClearClimbAndHang();

            var studioHelper = new TileStudioHelper();
            // Every level comes from the same map file; PrepareMap is given a zero-based level
            // index, so level 1 becomes index 0.
            var streamInfo = Application.GetResourceStream(new Uri("TileGame;component/Resources/lodeRunnerSmall.xml", UriKind.Relative));
            studioHelper.Initialize(streamInfo.Stream, "TileGame;component/Resources/tiles.png");

            mainPage.txtlevel.Text = levelnum.ToString();
            mainPage.txtLifes.Text = _lives.ToString();

            studioHelper.PrepareMap(0, levelnum - 1);

            backGround = studioHelper.BackGround;
            // _chests is read before any chest has been counted for this map, and DoRestore resets
            // it to zero first, so this label shows the count as it stands at that moment.
            mainPage.txtChests.Text = "0 of " + _chests.ToString();

            // Inserting at index 0 keeps the background behind the hero and chests, which are
            // added afterwards.
            this.mainPage.LayoutRoot.Children.Insert(0, backGround);

            this.mainPage.LayoutRoot.Children.Add((UIElement)_hero.View);
            
            // The handler is removed again in openArea_Completed, so exactly one subscription
            // exists per level start.
            mainPage.openArea.Completed += new EventHandler(openArea_Completed);
            mainPage.openArea.Begin();          
        }

        private void openArea_Completed(object sender, EventArgs e)
        {
            mainPage.openArea.Completed -= new EventHandler(openArea_Completed);
            // Play waits for the first key press after the opening animation ends.
            mainPage.KeyDown += new KeyEventHandler(mainPage_KeyDown);
        }

        private void mainPage_KeyDown(object sender, KeyEventArgs e)
        {
            // Unsubscribing right away makes sure later key presses cannot start a second
            // rendering loop.
            mainPage.KeyDown -= new KeyEventHandler(mainPage_KeyDown);
            StartInteraction();
        }

        private void StartInteraction()
        {
            _hero.Height = 24;
            _hero.Width = 15;
            _hero.Dying = false;
            _hero.Speed = 150;
            _hero.Gravity = 20;
            // _lastTick is reset here so the first frame does not count the time spent on the
            // intro.
            _lastTick = DateTime.Now;
            CompositionTarget.Rendering += new EventHandler(CompositionTarget_Rendering);
        }

        /// <summary>
        /// asigna la posición de los personajes en el area de juego
        /// </summary>
        void CompositionTarget_Rendering(object sender, EventArgs e)
        {
            // Both loops run backwards so that removing an item does not skip the entry after it.
            int cur = _brokenTiles.Count - 1;
            for (; cur >= 0; cur--)
            {
                if (_brokenTiles[cur].Finished)
                {
                    _brokenTiles.Remove(_brokenTiles[cur]);
                }
            }

            cur = _characters.Count - 1;
            for (; cur >= 0; cur--)
            {
                if (_characters[cur].Dying)
                {
                    RepositionCharacter(_characters[cur]);
                }
            }
            
            // The whole gap since the last frame is passed on, in milliseconds.
            TimeSpan diff = DateTime.Now - _lastTick;
            foreach (BaseCharacter c in Characters)
            {
                c.Move((int)diff.TotalMilliseconds);
                c.DoCollisions();
            }

            foreach (EffectModel em in _brokenTiles)
            {
                em.DoMove((int)diff.TotalMilliseconds);
            }

            if (_hero.Dying)
            {
                HeroDied();
            }
            else
            {
                _hero.Move((int)diff.TotalMilliseconds);          
                _hero.DoCollisions();
                // _lastTick only moves forward while the hero is alive; on death the loop is
                // unsubscribed before the next frame.
                _lastTick = DateTime.Now;
            }
        }

        /// <summary>
        /// Funcion para cuando se agarra a muerte a un personaje
        /// </summary>
        private void RepositionCharacter(BaseCharacter charac)
        {
            // A caught character respawns at tile column 25, pixel row 1, and has its tile
            // occupancy rebuilt.
            charac.XPosition = 25 * TileHelper.Instance.TileWidth;
            charac.YPosition = 1 ;
            
            charac.ExchangeTiles(TileHelper.Instance.GetTiles(charac, charac.XPosition, charac.YPosition));
            ((BestPrase)charac).ReInitialize();
        }

        /// <summary>
        /// Acciones a realizar en el momento que el jugador falle en superar el nivel
        /// </summary>
        private void HeroDied()
        {
            // The render handler is removed first so no frame runs while the closing animation
            // plays; a key handler still waiting for the first press goes too, so the next level
            // start begins one loop, not two.
            CompositionTarget.Rendering -= new EventHandler(CompositionTarget_Rendering);
            mainPage.KeyDown -= new KeyEventHandler(mainPage_KeyDown);
            // The lives label is refreshed in StartLevel; reaching zero sends DoRestore to EndGame
            // instead.
            _lives -= 1;
            mainPage.closeArea.Completed += new EventHandler(closeArea_Completed);
            mainPage.closeArea.Begin();
        }

        private void closeArea_Completed(object sender, EventArgs e)
        {
            mainPage.closeArea.Completed -= new EventHandler(closeArea_Completed);
            
            DoRestore();
        }

        /// <summary>
        /// Redibuja el mapa en función del nivel y de las vidas completando las acciones posteriores a la ultima perdida de vida
        /// </summary>
        private void DoRestore()
        {
            // Everything on the layout root and the effects layer, the tile grid, the exit ladders and the chest count
            // are reset so that StartLevel can rebuild the level from scratch.
            mainPage.LayoutRoot.Children.Clear();
            mainPage.effectsLayer.Children.Clear();
            _characters.Clear();
            _brokenTiles.Clear();
            _exitLadder.Clear();

            TileHelper.Instance.Clear();

            Chests = 0;
            // Losing the last life or finishing the last level ends the game.
            if (_lives == 0 || _currentLevel > _maxLevel)
            {
                EndGame();
            }
            else
                StartLevel(_currentLevel);
        }

        /// <summary>
        /// Acciones a ejecutar cuando se supera el nivel en turno
        /// </summary>
        public void EndLevel()
        {
            _currentLevel++;
            // Finishing a level also grants one extra life, which balances the decrement in
            // HeroDied.
            _lives++;
            CompositionTarget.Rendering -= new EventHandler(CompositionTarget_Rendering);
            mainPage.closeArea.Completed += new EventHandler(closeArea_Completed);
            mainPage.closeArea.Begin();
        }

        /// <summary>
        /// Acciones para cuando se pierde la totalidad de las vidas del juego
        /// </summary>
        private void EndGame()
        {
            CompositionTarget.Rendering -= new EventHandler(CompositionTarget_Rendering);
            endScreen = new EndScreen();
            
            // The placeholder entry is inserted, sorted with the rest, and kept only if it lands
            // in the top ten (index 0–9); otherwise the name entry is hidden.
            scorecl = new ScoreClass();
            scorecl.Name = "----------";
            scorecl.Score = _score;
            data.Scores.Add(scorecl);
            // If scores are equal Sort may order them either way, so a tie at tenth place can land
            // on either side of the cutoff.
            data.Scores.Sort(CompareScores);
            endScreen.btnStore.Click += new RoutedEventHandler(btnStore_Click);
            if (data.Scores.IndexOf(scorecl) > 9)
            {
                endScreen.pnlEnterName.Visibility = Visibility.Collapsed;
                data.Scores.Remove(scorecl);
            }
            endScreen.lstScores.ItemsSource = data.Scores;
            endScreen.btnRestart.Click += new RoutedEventHandler(btnRestart_Click);
            Grid.SetRow(endScreen, 1);
            Grid.SetColumn(endScreen, 1);
            mainPage.grdMain.Children.Add(endScreen);
        }

        void btnRestart_Click(object sender, RoutedEventArgs e)
        {
            // Both end-screen handlers are detached before Initialize runs, so the handlers
            // attached to the new screen are not doubled.
            endScreen.btnStore.Click -= new RoutedEventHandler(btnStore_Click);
            (sender as Button).Click -= new RoutedEventHandler(btnRestart_Click);
            mainPage.grdMain.Children.Remove(endScreen);
            Initialize(mainPage);
        }       

        /// <summary>
        /// Created by the static constructor, so only one controller exists for the whole
        /// application.
        /// </summary>
        private static GameController _instance;

        static GameController()
        {
            _instance = new GameController();
        }

        public static GameController Instance { get { return _instance; } }

        public int MaxLevel { get { return _maxLevel; } set { _maxLevel = value; } }

        public int Chests { get { return _chests; } set { _chests = value; } }

        public HeroClass Hero { get { return _hero; } set { _hero = value; } }

        public Page MainPage { get { return mainPage; } set { mainPage = value; } }

        public List<BestPrase> Characters { get { return _characters; } set { _characters = value; } }

        public List<SpecialLadder> ExitLadder { get { return _exitLadder; } set { _exitLadder = value; } }

        /// <summary>
        /// Ordena el listado de "records" obtenidos a partir del resultado del propio puntaje entre valores numericos
        /// </summary>
        private static int CompareScores(ScoreClass sc1, ScoreClass sc2)
        {
            // Returns the reverse of the usual comparison, so higher scores come first: scores 5
            // and 9 give 1, putting 9 ahead.
            if (sc1.Score < sc2.Score)
            {
                return 1;
            }
            else if (sc1.Score == sc2.Score)
            {
                return 0;
            }
            return -1;            
        }

        /// <summary>
        /// Escribir el archivo "records" en función de la posición del puntaje conseguido por el usuario (jugada recien finalizada)
        /// </summary>
        void btnStore_Click(object sender, RoutedEventArgs e)
        {
            // Detached on the first click so each game can store its score only once.
            endScreen.btnStore.Click -= new RoutedEventHandler(btnStore_Click);
            scorecl.Name = endScreen.txtName.Text;            
            readerServicePortTypeClient client = new readerServicePortTypeClient();
            // The stored score is the current _score, not the value read back from scorecl.
            client.WriteScoreAsync(endScreen.txtName.Text, _score.ToString(), "../Store/SilverRunner.xml");
        }

        /// <summary>
        /// Ejecuta el asincrono de una animacion
        /// </summary>        
        internal void DoEffect(Tile t)
        {
            // Marshalled to the UI thread because the canvas and the effect list are touched here.
            mainPage.Dispatcher.BeginInvoke(() =>
            {
                // The broken tile stays walkable and hidden until FinishEffect restores it.
                t.Walkable = true;
                int x = t.XPosition * TileHelper.Instance.TileWidth;
                int y = t.YPosition * TileHelper.Instance.TileHeight;

                var ef = new TileEffect();
                Canvas.SetLeft(ef, x);
                Canvas.SetTop(ef, y);
                var em = new EffectModel(ef, t);
                _brokenTiles.Add(em);
                mainPage.effectsLayer.Children.Add(ef);
                t.View.Visibility = Visibility.Collapsed;
            });
        }

        /// <summary>
        /// Restablecer valores de la baldosa
        /// </summary>        
        internal void FinishEffect(TileEffect _effect, Tile _tile)
        {
            _tile.View.Visibility = Visibility.Visible;
            _tile.Walkable = false;
            mainPage.effectsLayer.Children.Remove(_effect);

            // Any character still standing in the tile when it closes is marked Dying; the render
            // loop then either respawns it or ends the life.
            foreach (BaseCharacter c in _tile.Characters)
            {
                c.Dying = true;
            }
        }        

        /// <summary>
        /// Acciones para cuando se agarra un cofre
        /// </summary>
        internal void CollectChest(Chest chest)
        {
            chest.Tiles[0].Characters.Remove(chest);
            mainPage.LayoutRoot.Children.Remove((UIElement)chest.View);
            _collectedChests++;
            _score ++;
            mainPage.txtScore.Text = _score.ToString() ;
            // The exit ladder appears only once every chest is collected; enemies drop any pending
            // target that is a special ladder.
            if (_chests == _collectedChests)
            {
                ShowSpecialLadder();
                foreach (BestPrase c in _characters)
                {
                    if (c.NextIntersection != null && c.NextIntersection is SpecialLadder)
                    {
                        c.NextIntersection = null;
                    }
                }
            }
            mainPage.txtChests.Text = _collectedChests.ToString() + " of " + _chests.ToString();
        }

        internal void RemoveChest(Chest chest)
        {
            mainPage.LayoutRoot.Children.Remove((UIElement)chest.View);
            chest.Tiles[0].Characters.Remove(chest);
        }

        internal void PositionChest(Chest chest, int xTile, int yTile)
        {
            chest.Position(xTile, yTile);
            foreach (Tile t in chest.Tiles)
            {
                t.Characters.Add(chest);
            }
            mainPage.LayoutRoot.Children.Add((UIElement)chest.View);
        }

        /// <summary>
        /// Habilita la escalera para facilitar el escape en función de que no existan cofres para recolectar
        /// </summary>
        private void ShowSpecialLadder()
        {
            Ladder lad;
            foreach (SpecialLadder sp in ExitLadder)
            {
                lad = new Ladder();
                lad.XPosition = sp.XPosition;
                lad.YPosition = sp.YPosition;
                lad.View = sp.View;
                lad.View.Visibility = Visibility.Visible;
                // Each hidden special ladder becomes an ordinary Ladder in the grid, reusing its
                // view.
                TileHelper.Instance.ChangeTile(lad, sp.XPosition, sp.YPosition);
            }
        }
    }
}
