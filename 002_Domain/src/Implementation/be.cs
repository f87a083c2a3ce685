namespace Domain.Implementation
{
    /// <summary>
    /// Pairs a case with its score while NaCoDAE picks its retrieval set; only the case is read
    /// back, so the score is not kept.
    /// </summary>
    public class be<TCase, TScore>
    {
        public be(TCase @case, TScore score)
        {
            Case = @case;
        }

        public TCase Case { get; }
    }
}
