-- Velsarel site database (PostgreSQL). Names are unquoted, so the mixed-case names the controls
-- write resolve; newid() lets the controls' "order by newid()" run.
create function newid() returns uuid language sql as 'select gen_random_uuid()';

-- Ids of infos and detail pages (DetailBill.GetInfoID); seed rows stay below 1000.
create sequence info_id_seq start 1000;

create table Table_Category (
  CategoryID serial primary key,
  CategoryName varchar(100) not null default '',
  Parent varchar(200) not null default '0',   -- path of the parent: 0, 0.1, 0.1.2
  TableName varchar(100) not null default '', -- top categories: the table of the channel's infos
  Remark varchar(500) not null default '',
  OrderBy int not null default 0,
  Publish int not null default 1,
  EnableIf int not null default 1,
  Channel_Title varchar(200) not null default '', Channel_KeyWords varchar(200) not null default '', Channel_Description varchar(500) not null default '',
  List_Title varchar(200) not null default '', List_KeyWords varchar(200) not null default '', List_Description varchar(500) not null default '',
  Detail_Title varchar(200) not null default '', Detail_KeyWords varchar(200) not null default '', Detail_Description varchar(500) not null default '',
  SpellName varchar(100) not null default '',
  SeoKey varchar(200) not null default '',
  PictureId int not null default 0
);

-- The infos of one channel; every channel's table has these columns.
create table Table_GqInfo (
  ID int primary key,
  InfoID int generated always as (ID) stored,
  CategoryID int not null default 0,
  TopCategoryID varchar(200) not null default '', -- the category's path with its own id: 0.1.2.13
  Title varchar(200) not null default '',
  DetailPicShowMode int not null default 0,
  Origin varchar(100) not null default '',
  OriginURL varchar(200) not null default '',
  Label varchar(100) not null default '',
  UserID int not null default 1,
  UserName varchar(50) not null default '',
  ClickAmount int not null default 0,
  CommentAmount int not null default 0,
  Length int not null default 0,
  PicInfo int not null default 0,
  Auditing int not null default 1,
  Recommend int not null default 0,
  Publish int not null default 1,
  Ip varchar(50) not null default '',
  PostDate timestamp not null default now(),
  Description text not null default ''
);
create table Table_TechnologyInfo (like Table_GqInfo including all);
create table Table_NewsInfo (like Table_GqInfo including all);
create table Table_BusinessInfo (like Table_GqInfo including all);
create table Table_CompanyInfo (like Table_GqInfo including all);
create table Table_SubjectInfo (like Table_GqInfo including all);
create table Table_FortuneyInfo (like Table_GqInfo including all);

-- The pages of an info's body; a page's pictures are filed under its DetailId.
create table Table_InfoDetail (
  ID serial primary key,
  InfoID int not null,
  DetailId int not null default 0,
  Title varchar(200) not null default '',
  Detail text not null default '',
  OrderBy int not null default 0,
  PostDate timestamp not null default now()
);

create table Table_Picture (
  PictureId serial primary key,
  PictureName varchar(200) not null default '',
  PictureUrl varchar(300) not null default '',
  SmallPictureUrl varchar(300) not null default '',
  PictureType int not null default 0, -- 0 picture, 1 small picture, 2 both
  PictureWidth int not null default 0, PictureHeight int not null default 0,
  SmallPictureWidth int not null default 0, SmallPictureHeight int not null default 0,
  InsertTime timestamp not null default now(),
  EnableIf int not null default 1
);

create table Table_InfoPicture (
  Id serial primary key,
  InfoId int not null,
  InfoType int not null default 1, -- 1 on an info, 2 on a detail page
  PictureId int not null,
  PictureTitle varchar(200) not null default '',
  InsertTime timestamp not null default now(),
  EditTime timestamp not null default now(),
  EnableIf int not null default 1
);

create table Table_SiteSetting (
  ID int primary key,
  SkinPath varchar(100) not null default 'default',
  ListRecordAmount int not null default 20,
  IsUploadAddWatermark boolean not null default false,
  WatermarkPath varchar(200) not null default '',
  ImageFileMaxSize int not null default 2048,
  Index_Title varchar(200) not null default '',
  Index_Keywords varchar(200) not null default '',
  Index_Description varchar(500) not null default '',
  SkinImageHost varchar(200) not null default '',
  UploadImageHost varchar(200) not null default ''
);

create view View_Picture as select * from Table_Picture;

create view View_TableInfoPicture as
  select ip.Id, ip.InfoId, ip.InfoType, ip.PictureId, ip.PictureTitle, ip.InsertTime, ip.EditTime, ip.EnableIf,
         p.PictureName, p.PictureUrl, p.SmallPictureUrl, p.PictureType
  from Table_InfoPicture ip join Table_Picture p on p.PictureId = ip.PictureId;

-- A channel's infos with the address of their first picture.
create function info_picture(info int) returns varchar language sql stable as
  'select case when PictureUrl<>'''' then PictureUrl else SmallPictureUrl end from View_TableInfoPicture where InfoId=info and InfoType=1 order by Id limit 1';
create view VIEW_InfoProductPicture as select i.*, info_picture(i.ID) as PictureUrl from Table_GqInfo i;
create view VIEW_InfoTechnologyPicture as select i.*, info_picture(i.ID) as PictureUrl from Table_TechnologyInfo i;
create view VIEW_InfoBusinessPicture as select i.*, info_picture(i.ID) as PictureUrl from Table_BusinessInfo i;
create view VIEW_InfoSubjectPicture as select i.*, info_picture(i.ID) as PictureUrl from Table_SubjectInfo i;
