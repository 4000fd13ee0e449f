// One article of the word tables (article.txt), by article kind and index.
public struct WORD_ARTICLE
{
	public string m_article;
}
