namespace SceneSelect
{
    /// <summary>
    /// 選択画面のボタンの種類。Battle から Title までの並びは CursorHighLight のハイライト位置の並びと同じ
    /// </summary>
    public enum ButtonName
    {
        Battle,
        Battle2,
        Battle3,
        Tutorial,
        OperationExplantion,
        Setting,
        Title,
        Fight,
        OperationClose,
        Slider,
    }
}
