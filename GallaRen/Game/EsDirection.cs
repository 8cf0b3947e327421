/*
 * Four directions; Up has value 0 and is the enum default.
 */
namespace GallaRen.Game
{
    public enum EsDirection { Up, Down, Left, Right }
}
