/*
 * Wraps a character in BaseCharacter and adds a Booked flag that starts false and can be read and
 * set.
 */
using TileGame.Views;

namespace TileGame.Models {
    public class FlagModel : BaseCharacter {
        bool booked = false;

        public FlagModel(ICharacter flag) : base(flag) {
        }

        public bool Booked {
            get { return booked; }
            set { booked = value; }
        }
    }
}
