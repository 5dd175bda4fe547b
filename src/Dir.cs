//转向
public enum Dir
{
    Left,
    Right,
    Center,
}
