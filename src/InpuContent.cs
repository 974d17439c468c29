/// <summary>
/// Panel type with no behaviour of its own beyond BaseUI.
/// </summary>
public class InpuContent : BaseUI
{

}
