-- The database of the question bank, for SQL Server (T-SQL).

CREATE TABLE [tblLoaiCauHoi](
    [ID] [int] IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Ma] [nvarchar](50) NULL,
    [Ten] [ntext] NULL,
    [NoiDung] [ntext] NULL,
    [GhiChu] [nvarchar](250) NULL
);

CREATE TABLE [tblLoaiCauHoi_Cache](
    [ID] [int] NOT NULL,
    [Ma] [nvarchar](50) NULL,
    [Ten] [ntext] NULL,
    [NoiDung] [ntext] NULL,
    [GhiChu] [nvarchar](250) NULL
);

CREATE TABLE [tblCachHoi](
    [ID] [int] NOT NULL PRIMARY KEY,
    [Ten] [nvarchar](100) NULL
);

CREATE TABLE [tblCauHoi](
    [ID] [int] IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [IDLoaiCauHoi] [int] NULL,
    [IDCauHoiCha] [int] NULL,
    [IDCachHoi] [int] NULL,
    [Ten] [ntext] NULL,
    [NoiDungCauHoi] [ntext] NULL,
    [GhiChu] [ntext] NULL,
    [DaoPhuongAn] [bit] NULL,
    [MultiAnswer] [bit] NULL,
    [Diem] [float] NULL
);

CREATE TABLE [tblTraLoi](
    [ID] [int] IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [IDCauHoi] [int] NULL,
    [NoiDungTraLoi] [ntext] NULL,
    [Diem] [float] NULL
);

CREATE TABLE [tblCauHoiCon](
    [ID] [int] IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [IDCauHoi] [int] NULL,
    [NoiDungCauHoi] [ntext] NULL,
    [Diem] [float] NULL,
    [Muc] [float] NULL
);

CREATE TABLE [tblMonThi](
    [ID] [int] IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Ten] [nvarchar](250) NULL
);

CREATE TABLE [tblCauTrucDeThi](
    [ID] [int] IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Ten] [nvarchar](250) NULL,
    [GhiChu] [ntext] NULL,
    [IDMonThi] [int] NULL,
    [ThoiGianLamBai] [int] NULL
);

CREATE TABLE [tblLoaiCauHoi_CauTrucDeThi](
    [ID] [int] IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [IDCauTrucDe] [int] NULL,
    [IDLoaiCauHoi] [int] NULL,
    [SoCauHoi] [int] NULL,
    [STT] [int] NULL
);

CREATE TABLE [tblCauHoi_Tmp](
    [ID] [int] IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [LoaiCauHoi] [nvarchar](250) NULL,
    [Ten] [ntext] NULL,
    [MultiAnswer] [bit] NULL
);

CREATE TABLE [tblTraLoi_Tmp](
    [ID] [int] IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [IDCauHoi] [int] NULL,
    [NoiDungTraLoi] [ntext] NULL,
    [Diem] [float] NULL
);

-- One row per question type; the ids are the values of clsCachHoi.
INSERT INTO [tblCachHoi]([ID],[Ten]) VALUES(1, N'Trắc nghiệm');
INSERT INTO [tblCachHoi]([ID],[Ten]) VALUES(2, N'Điền khuyết');
INSERT INTO [tblCachHoi]([ID],[Ten]) VALUES(3, N'Ghép đôi');
INSERT INTO [tblCachHoi]([ID],[Ten]) VALUES(4, N'Trả lời ngắn');
INSERT INTO [tblCachHoi]([ID],[Ten]) VALUES(5, N'Tự luận');
INSERT INTO [tblCachHoi]([ID],[Ten]) VALUES(6, N'Sắp xếp');

-- The tree pages open on the focused node of the tree, so the bank starts with one category.
INSERT INTO [tblLoaiCauHoi]([Ma],[Ten],[NoiDung],[GhiChu]) VALUES(N'001', N'Chung', N'', N'');
INSERT INTO [tblLoaiCauHoi_Cache]([ID],[Ma],[Ten],[NoiDung],[GhiChu]) SELECT [ID],[Ma],[Ten],[NoiDung],[GhiChu] FROM [tblLoaiCauHoi];

-- The structure editor offers the subjects of tblMonThi, so the bank starts with one subject.
INSERT INTO [tblMonThi]([Ten]) VALUES(N'Chung');
