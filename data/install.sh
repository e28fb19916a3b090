#!/usr/bin/env bash
# 教材データのインストール: データルートの下に keirinkanHS（設定DB、教科ごとのDB、カテゴリ、テンプレート、フォルダ）を作る。
# データルートは ClsDB.GetSysavelRoot()（Mono では /usr/share）。使い方: bash data/install.sh [データルート]
# すでにある keirinkanHS は消して作り直す。
set -e
here=$(cd "$(dirname "$0")" && pwd)
dest="${1:-/usr/share}/keirinkanHS"
rm -rf "$dest"
mkdir -p "$dest/TEMP/BACK"
sqlite3 "$dest/Configure.sdf" < "$here/Configure.sql"
for k in Math Science; do
  d="$dest/$k"
  mkdir -p "$d/templates" "$d/names" "$d/questions/MyData" "$d/prints/MyData" "$d/my_prints" "$d/images"
  cat "$here/Repository.sql" "$here/$k/Repository.sql" | sqlite3 "$d/Repository.sdf"
  cp "$here/$k/question_category.xml" "$here/print_category.xml" "$here/print_directory.xml" "$d/"
  cp "$here/templates/"*.docx "$d/templates/"
  # マイプリントの登録先フォルダ（print_directory.xml のルートと、その下のフォルダ）
  sed -n 's/.*<Node Text="\([^"]*\)".*/\1/p' "$here/print_directory.xml" | {
    read -r top
    mkdir -p "$d/my_prints/$top"
    while read -r t; do mkdir -p "$d/my_prints/$top/$t"; done
  }
done
