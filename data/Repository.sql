-- Repository.sdf（SQLite、教科ごと）: 問題・プリント・項目・書式・名前欄
CREATE TABLE questions (id int NOT NULL, title nvarchar(100) COLLATE NOCASE, category_code nvarchar(100), my_flg nvarchar(50), created datetime, modified datetime, filename nvarchar(200), uppdate int);
CREATE TABLE prints (id int NOT NULL, title nvarchar(100) COLLATE NOCASE, directory_code nvarchar(100), category_code nvarchar(100), template_id int, name_id int, name_col_id int, name_ans_id int, my_flg nvarchar(50), created datetime, modified datetime, filename nvarchar(200));
CREATE TABLE print_list (print_id int NOT NULL, sort int, question_id int, created datetime, modified datetime);
CREATE TABLE property_types (id int NOT NULL, name nvarchar(100) COLLATE NOCASE, input_method int, input_option nvarchar(1000), auth int, memo nvarchar(100), created datetime, modified datetime, seq int, regist int, search int, grid int, "default" nvarchar(100), distribution int, basic int, sort int);
CREATE TABLE property_values (question_id int NOT NULL, type_id int NOT NULL, value nvarchar(300), created datetime, modified datetime);
CREATE TABLE templates (id int NOT NULL, title nvarchar(100) COLLATE NOCASE, path nvarchar(300), sort int);
CREATE TABLE names (id int NOT NULL, title nvarchar(100) COLLATE NOCASE, path nvarchar(300), sort int);
CREATE TABLE series (keyid nvarchar(100) COLLATE NOCASE, school nvarchar(10), instal int, sort int, name nvarchar(100), display nvarchar(100), bunrui nvarchar(10), simbol nvarchar(50));
-- 検索用（ClsDB.MakeGridTbl と同じ形: 項目ごとに K<id>、id 順）
CREATE TABLE GridTbl (id int NOT NULL, title nvarchar(100), category_code nvarchar(100), my_flg nvarchar(50), filename nvarchar(200), created datetime, modified datetime, K1001 nvarchar(300) , K1002 nvarchar(300) , K1003 nvarchar(300) , K1004 nvarchar(300) , K1005 nvarchar(300) , K1006 nvarchar(300) , K1007 nvarchar(300) , K1008 nvarchar(300) , K1010 nvarchar(300) , K1011 nvarchar(300) , K1012 nvarchar(300) , K1016 nvarchar(300) , K1017 nvarchar(300) , K1018 nvarchar(300) , K1019 nvarchar(300) , K1021 nvarchar(300) , K1022 nvarchar(300) , K1025 nvarchar(300) , K1026 nvarchar(300) , K1027 nvarchar(300) , K1028 nvarchar(300) , K1030 nvarchar(300) );
