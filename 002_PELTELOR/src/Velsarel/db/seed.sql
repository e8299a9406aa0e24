-- Velsarel seed data: the category trees the controls name, a few infos in each, pictures, detail pages, settings.
insert into Table_Category (CategoryID, CategoryName, Parent, TableName, OrderBy) values
  (1, '供求信息', '0', 'Table_GqInfo', 1), (3, '农业技术', '0', 'Table_TechnologyInfo', 2), (4, '新闻资讯', '0', 'Table_NewsInfo', 3),
  (5, '商务服务', '0', 'Table_BusinessInfo', 4), (6, '特色农产品', '0', 'Table_GqInfo', 5), (7, '专题', '0', 'Table_SubjectInfo', 6),
  (8, '掌上生活', '0', 'Table_FortuneyInfo', 7), (9, '农业企业', '0', 'Table_CompanyInfo', 8), (11, '成功案例', '0', 'Table_NewsInfo', 9),
  (2, '供应', '0.1', '', 1), (12, '求购', '0.1', '', 2),
  (13, '蔬菜', '0.1.2', '', 1), (14, '水果', '0.1.2', '', 2),
  (15, '白菜', '0.1.2.13', '', 1), (16, '萝卜', '0.1.2.13', '', 2), (17, '柑橘', '0.1.2.14', '', 1),
  (18, '求购蔬菜', '0.1.12', '', 1),
  (115, '技术指导', '0.3', '', 1), (427, '种植技术', '0.3.115', '', 1), (428, '病虫害', '0.3.115', '', 2), (429, '养殖技术', '0.3.115', '', 3),
  (284, '本地新闻', '0.4', '', 1), (285, '农业新闻', '0.4.284', '', 1), (286, '市场行情', '0.4.284', '', 2),
  (432, '商机在线', '0.5', '', 1), (433, '广告服务', '0.5', '', 2), (434, '建站服务', '0.5', '', 3), (435, '排名服务', '0.5', '', 4),
  (398, '特色产品', '0.6', '', 1), (399, '推广产品', '0.6.398', '', 1), (400, '推荐产品', '0.6.398', '', 2),
  (426, '热点专题', '0.7', '', 1), (801, '生活常识', '0.8', '', 1),
  (901, '种植企业', '0.9', '', 1), (902, '合作社', '0.9', '', 2), (1101, '种植案例', '0.11', '', 1);
select setval('table_category_categoryid_seq', 2000);

insert into Table_Picture (PictureId, PictureName, PictureUrl, SmallPictureUrl, PictureType, PictureWidth, PictureHeight, InsertTime) values
  (1, '绿色', '/UploadFiels/seed/green.svg', '', 0, 110, 110, now() - interval '3 days'),
  (2, '橙色', '/UploadFiels/seed/orange.svg', '', 0, 110, 110, now() - interval '3 days'),
  (3, '蓝色', '/UploadFiels/seed/blue.svg', '', 0, 110, 110, now() - interval '2 days'),
  (4, '红色', '', '/UploadFiels/seed/red.svg', 1, 80, 80, now() - interval '1 days');
select setval('table_picture_pictureid_seq', 100);

-- (first id, table, category, path, name, how many, how many with a picture)
create temporary table seed_info (base int, tbl text, cat int, path text, name text, n int, pics int);
insert into seed_info values
  (100, 'Table_GqInfo', 15, '0.1.2.13.15', '白菜', 12, 1), (120, 'Table_GqInfo', 16, '0.1.2.13.16', '萝卜', 3, 0),
  (130, 'Table_GqInfo', 17, '0.1.2.14.17', '柑橘', 3, 1), (140, 'Table_GqInfo', 18, '0.1.12.18', '求购蔬菜', 3, 0),
  (150, 'Table_GqInfo', 399, '0.6.398.399', '推广产品', 4, 4), (160, 'Table_GqInfo', 400, '0.6.398.400', '推荐产品', 4, 4),
  (200, 'Table_TechnologyInfo', 427, '0.3.115.427', '种植技术', 4, 3), (210, 'Table_TechnologyInfo', 428, '0.3.115.428', '病虫害防治', 4, 3),
  (220, 'Table_TechnologyInfo', 429, '0.3.115.429', '养殖技术', 4, 3),
  (250, 'Table_NewsInfo', 285, '0.4.284.285', '农业新闻', 8, 2), (270, 'Table_NewsInfo', 286, '0.4.284.286', '市场行情', 6, 1),
  (300, 'Table_BusinessInfo', 432, '0.5.432', '商机', 3, 3), (310, 'Table_BusinessInfo', 433, '0.5.433', '广告服务', 3, 3),
  (320, 'Table_BusinessInfo', 434, '0.5.434', '建站服务', 3, 3), (330, 'Table_BusinessInfo', 435, '0.5.435', '排名服务', 3, 3),
  (340, 'Table_CompanyInfo', 901, '0.9.901', '种植企业', 3, 3), (350, 'Table_CompanyInfo', 902, '0.9.902', '合作社', 3, 3),
  (360, 'Table_SubjectInfo', 426, '0.7.426', '专题', 5, 5), (380, 'Table_FortuneyInfo', 801, '0.8.801', '生活常识', 3, 3),
  (400, 'Table_NewsInfo', 1101, '0.11.1101', '种植案例', 5, 1);

do $$
declare s record;
begin
  for s in select * from seed_info loop
    execute format('insert into %s (ID, CategoryID, TopCategoryID, Title, PicInfo, Label, UserName, ClickAmount, Origin, PostDate, Description) '
      || 'select $1 + n, $2, $3, $4 || '' 第'' || n || ''条'', case when n <= $6 then 1 else 0 end, '''', ''admin'', 10 * n, ''禾田网'', '
      || 'now() - make_interval(hours => n), $4 || ''信息第'' || n || ''条的内容摘要。'' from generate_series(1, $5) n', s.tbl)
      using s.base, s.cat, s.path, s.name, s.n, s.pics;
    -- each info gets a detail page (DetailId = ID + 500), the ones with a picture get it placed
    insert into Table_InfoDetail (InfoID, DetailId, Title, Detail, PostDate)
      select s.base + n, s.base + n + 500, s.name || ' 第' || n || '条', '<p>' || s.name || '信息第' || n || '条的正文。</p>', now() - make_interval(hours => n)
      from generate_series(1, s.n) n;
    insert into Table_InfoPicture (InfoId, InfoType, PictureId, PictureTitle)
      select s.base + n, 1, 1 + (s.base + n) % 4, s.name || '图片' from generate_series(1, s.pics) n;
  end loop;
end $$;

-- info 101 has a second page, and a picture on its first page
insert into Table_InfoDetail (InfoID, DetailId, Title, Detail, PostDate) values (101, 950, '白菜 第1条 (二)', '<p>白菜信息第1条的第二页。</p>', now());
insert into Table_InfoPicture (InfoId, InfoType, PictureId, PictureTitle) values (601, 2, 3, '白菜田');

insert into Table_SiteSetting (ID, SkinPath, ListRecordAmount, IsUploadAddWatermark, WatermarkPath, ImageFileMaxSize, Index_Title, Index_Keywords, Index_Description)
  values (1, 'default', 20, false, '', 2048, '禾田网', '农产品', '农产品交易平台');
