namespace com.bravedor.tallato
{
    /// <summary>
    /// The question asked after a milk recipe (clean the milk spout now?), on its own layout.
    /// </summary>
    public class MilkSpoutQuestionView : QuestionView
    {
        protected override int LayoutId => Resource.Layout.dialog_milkspout_question;
    }
}
