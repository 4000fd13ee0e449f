// Status of the download and licence check flow (iDownloadUI).
public enum eDownloadUIStatus
{
	Init,
	InitDataCheck,
	UpdateDataCheckLVL,
	UpdateDataCheck,
	TermDataCheck,
	DownloadStartConfirm,
	SpaceCheck,
	Downloading,
	ResultMsg,
	RetryConfirm,
	Close,
	Destroy,
	Term,
}
