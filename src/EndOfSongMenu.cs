/// <summary>
/// The menu after a song; the gameplay only hides it.
/// </summary>
public class EndOfSongMenu : BaseMenu {
}
